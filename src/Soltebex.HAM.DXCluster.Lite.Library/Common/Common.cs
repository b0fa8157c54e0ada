/*
 * Fetches DX cluster spot lists for one band from one of two web sources and turns them into
 * DXClusterItem lists. Helper.LoadDXCluster picks the source from the provider. Web1 and Custom
 * download a caret-separated CSV through DXCluster.GetDXClusterCSV and parse it with
 * BuildDXClusterItemList. Web2 scrapes fixed-width lines from an HTML pre block through
 * BuildDXSummitClusterItemList. Each band is turned into a URL by looking it up in one of two
 * static tables keyed by DXClusterURL.mHz. An empty result, a null result or any exception is
 * replaced by a single placeholder item that carries an error text, so LoadDXCluster never returns
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Globalization;
using System.IO;

using HtmlAgilityPack;
using Soltebex.HAM.DXCluster.Lite.Library.Entities;

using Android.Content;
using Android.Net;

namespace Soltebex.HAM.DXCluster.Lite.Library.Common
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Use this extension as the operating system may not have translations in the language the user would like to see the string in
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Translate(this string key)
        {
            // Returns the key unchanged, so every message passed through Translate, including
            // Helper's error texts, appears exactly as it is written in the source.
            return key;
        }
    }

    /// <summary>
    /// Mixes static helpers (logging, number parsing, continent names, connectivity) with the
    /// instance method LoadDXCluster, which picks a spot source and always returns a list that can
    /// be displayed.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Check and store if google service is available
        /// </summary>
        public bool GoogleIsAvailable { private get; set; }

        // string.Translate() text
        protected string internetUnavailable = "Internet unavailable!".Translate();
        /// <summary>
        /// These static texts are computed once, when the class is first used;
        /// UnableToLoadClusterCombine is the text LoadDXCluster puts into its placeholder item.
        /// </summary>
        public static string UnableToLoadClusterinfo = "Server unavailable or no internet connection".Translate();
        public static string ChooseOtherProvider = "Choose another DX Cluster provider in settings".Translate();
        public static string UnableToLoadClusterCombine = "Server unavailable, choose another Cluster provider in the settings. Do you have an internet connection?".Translate();

        /// <summary>
        /// Writes an error record to the application
        /// </summary>
        /// <param name="error">The error, or message.</param>
        public static void LogError(string error)
        {
            // A null message is dropped silently instead of being written as an empty entry.
            if (error == null)
            {
                return;
            }

            try
            {
                // Output goes only to the console, prefixed with the local time, so nothing is
                // kept between runs.
                Console.WriteLine(string.Format("{0} - {1}{2}", DateTime.Now.ToString(), error, Environment.NewLine));
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Error saving to the errorfile, {{0}}{0}", ex.Message));
            }
        }

        /// <summary>
        /// Tries British formatting first (dot as decimal, comma as thousands under
        /// NumberStyles.Any), then the invariant culture, then falls back; for example "1,234.5"
        /// gives 1234.5, while null or "abc" fails both attempts and returns defaultValue.
        /// </summary>
        public static double GetDouble(string value, double defaultValue)
        {
            double result;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-GB"), out result))
            {
                if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    result = defaultValue;
                }
            }
            return result;
        }

        public static string GetTheContinent(string continentCode)
        {
            // Null or empty codes map to an empty string before ToUpper could be called on null.
            if (string.IsNullOrEmpty(continentCode))
                return "";
            
            // Upper-casing makes the match case-insensitive, so "eu" and "Eu" both give "Europe".
            string continentCodeToUse = continentCode.ToUpper();
            switch (continentCodeToUse)
            {
                case "AF": return "Africa";
                case "AS": return "Asia";
                case "EU": return "Europe";
                case "NA": return "North America";
                case "SA": return "South America";
                case "OC": return "Oceania";
                case "AN": return "Antarctica";
            }
            // Any code outside the seven listed, such as "XX", also yields an empty string.
            return "";
        }

        public static bool CheckReachability(Context theContext)
        {
            // ActiveNetworkInfo is null when no network is active, and the check below treats that
            // as unreachable.
            NetworkInfo theNetworkInfo = ((ConnectivityManager)theContext.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;

            ///Reachability checks for connection to internet - a thing that is neccesary when loading
            ///web resources
            if (theNetworkInfo != null && theNetworkInfo.IsConnected)
            {
                // This only reports that the device has a connected network; it does not contact
                // any cluster server.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the DX Cluster. Uses webclient.
        /// </summary>
        /// <returns></returns>
        public List<DXClusterItem> LoadDXCluster(DXClusterURL.mHz theBand, DXClusterProviderEnum theProvider)
        {
            // A new DXCluster is created on each call; it holds no instance state, only the static
            // URL tables.
            DXCluster cluster = new DXCluster();

            try
            {
                List<DXClusterItem> dxClusterItemList = null;
                // The provider picks the fetch and parse path; both paths produce the same
                // DXClusterItem shape, so callers need not know which source was used.
                switch (theProvider)
                {
                    case DXClusterProviderEnum.Web1:
                    // Custom falls through to the same CSV path as Web1.
                    case DXClusterProviderEnum.Custom: //just to make sure - this is a thing right now. Might change in the future

                        List<string> theCSVFile = cluster.GetDXClusterCSV(theBand);
                        dxClusterItemList = cluster.BuildDXClusterItemList(theCSVFile);
                        // An empty result is only logged here; the placeholder is built after the
                        // switch, so all providers share one fallback.
                        if (dxClusterItemList == null || dxClusterItemList.Count == 0)
                        {
                            Console.WriteLine(string.Format("{0} - the HRD site CSV didnt return anything", DateTime.Now.ToShortTimeString()));
                        }
                        break;
                    case DXClusterProviderEnum.Web2:
                        dxClusterItemList = cluster.BuildDXSummitClusterItemList(theBand);
                        if (dxClusterItemList == null || dxClusterItemList.Count == 0)
                        {
                            Console.WriteLine(string.Format("{0} - dxsummit.fi didnt return anything", DateTime.Now.ToShortTimeString()));
                        }
                        break;
                    default:
                        // An unrecognised provider leaves the list null, which the check below
                        // turns into the placeholder.
                        dxClusterItemList = null;
                        Console.WriteLine("No DX Cluster Provider was chosen! The information cannot be shown");
                        break;
                }

                // Null and empty results are replaced by a one-item list whose Comments hold the
                // error text and whose call sign and country are empty, so the list view always
                // has a row to show.
                if (dxClusterItemList == null || dxClusterItemList.Count == 0)
                {
                    DXClusterItem theItem = new DXClusterItem();
                    theItem.DXCountry = "";
                    theItem.DXCallSign = "";
                    theItem.Comments = UnableToLoadClusterCombine;
                    dxClusterItemList = new List<DXClusterItem>() { theItem };
                }
                return dxClusterItemList;
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.Message);
                DXClusterItem theItem = new DXClusterItem();
                theItem.DXCountry = "";
                theItem.DXCallSign = "";
                theItem.Comments = UnableToLoadClusterCombine;
                return new List<DXClusterItem>() { theItem };
            }
        }
    }

    public class DXCluster
    {
        #region variables
        /// <summary>
        /// One CSV URL per band; GetDXClusterCSV looks the band up with Find, which uses the first
        /// matching entry, and AllBands points at the combined file.
        /// </summary>
        private static readonly List<DXClusterURL> HamRadioDeluxeDXClusterURLS = new List<DXClusterURL>()
        {
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_1.8_MHz.csv",  Frequency = DXClusterURL.mHz.Freq1_8mHz  },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_3.5_MHz.csv",  Frequency = DXClusterURL.mHz.Freq3_5mHz  },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_5_MHz.csv",    Frequency = DXClusterURL.mHz.Freq5mHz    },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_7_MHz.csv",    Frequency = DXClusterURL.mHz.Freq7mHz    },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_10_MHz.csv",   Frequency = DXClusterURL.mHz.Freq10mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_14_MHz.csv",   Frequency = DXClusterURL.mHz.Freq14mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_18_MHz.csv",   Frequency = DXClusterURL.mHz.Freq18mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_21_MHz.csv",   Frequency = DXClusterURL.mHz.Freq21mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_24_MHz.csv",   Frequency = DXClusterURL.mHz.Freq24mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_28_MHz.csv",   Frequency = DXClusterURL.mHz.Freq28mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_50_MHz.csv",   Frequency = DXClusterURL.mHz.Freq50mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_70_MHz.csv",   Frequency = DXClusterURL.mHz.Freq70mHz   },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_144_MHz.csv",  Frequency = DXClusterURL.mHz.Freq144mHz  },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_220_MHz.csv",  Frequency = DXClusterURL.mHz.Freq220mHz  },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_430_MHz.csv",  Frequency = DXClusterURL.mHz.Freq430mHz  },
            new DXClusterURL { Url = "http://dxcluster.ham-radio.ch/top_50_all.csv",      Frequency = DXClusterURL.mHz.AllBands     }
        };

        /// <summary>
        /// URLs for the HTML source, which differ only in the customRange query value; the AllBands
        /// entry leaves that parameter out. customCount=50 matches the 50-line cap in
        /// BuildDXSummitClusterItemList.
        /// </summary>
        private static readonly List<DXClusterURL> DXSummitClusterURLS = new List<DXClusterURL>()
        {
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=1819", Frequency = DXClusterURL.mHz.Freq1_8mHz },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=3537",  Frequency = DXClusterURL.mHz.Freq3_5mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=5100",  Frequency = DXClusterURL.mHz.Freq5mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=7", Frequency = DXClusterURL.mHz.Freq7mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=10",  Frequency = DXClusterURL.mHz.Freq10mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=14",   Frequency = DXClusterURL.mHz.Freq14mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=18",   Frequency = DXClusterURL.mHz.Freq18mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=21",   Frequency = DXClusterURL.mHz.Freq21mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=24",   Frequency = DXClusterURL.mHz.Freq24mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=28",   Frequency = DXClusterURL.mHz.Freq28mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=50",   Frequency = DXClusterURL.mHz.Freq50mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=70",   Frequency = DXClusterURL.mHz.Freq70mHz   },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=144",  Frequency = DXClusterURL.mHz.Freq144mHz  },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=220",  Frequency = DXClusterURL.mHz.Freq220mHz  },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50&customRange=433",  Frequency = DXClusterURL.mHz.Freq430mHz  },
            new DXClusterURL { Url = "http://www.dxsummit.fi/CustomFilter.aspx?customCount=50",                  Frequency = DXClusterURL.mHz.AllBands    }
        };
        #endregion

        #region HRD
        ///<summary>
        /// Downloads the csv through webclient and returns the List<string> from the server
        ///</summary>
        public List<string> GetDXClusterCSV(DXClusterURL.mHz theFrequencyToSelect)
        {
            // Lines are collected exactly as read, blank lines and comment lines included;
            // BuildDXClusterItemList does the filtering.
            List<string> theCSVFile = new List<string>();

            //download and return the list<string> of data without further processing.
            WebClient myWebClient = new WebClient();
            // Find returns null for a band with no entry, so .Url throws before any request is
            // made.
            string theUrl = HamRadioDeluxeDXClusterURLS.Find(x => x.Frequency == theFrequencyToSelect).Url;
            // OpenRead performs the HTTP GET and throws a WebException on failure; nothing in this
            // method catches it, so it reaches LoadDXCluster's catch.
            Stream stream = myWebClient.OpenRead(theUrl);
                
            using (StreamReader streamReader = new StreamReader(stream))
            {
                while (!streamReader.EndOfStream)
                {
                    string theLine = streamReader.ReadLine();
                    theCSVFile.Add(theLine);
                }
                stream.Close();
                streamReader.Close();
            }

            return theCSVFile;
        }

        ///<summary>
        ///
        ///<param name="theDXClusterCSVFile">The list containing CSV data</param>
        ///</summary>
        public List<DXClusterItem> BuildDXClusterItemList(List<string> theDXClusterCSVFile)
        {
            // Returns an empty list, not null, when no line qualifies; LoadDXCluster then puts its
            // placeholder in its place.
            List<DXClusterItem> theItems = new List<DXClusterItem>();

            foreach (string theLine in theDXClusterCSVFile)
            {
                if (!string.IsNullOrEmpty(theLine))
                {
                    // Lines starting with '#' are skipped.
                    if (!theLine.StartsWith("#"))
                    {
                        // Fields are separated by '^', not by commas.
                        String[] splitter = theLine.Split('^');

                        // GetUpperBound(0) > 3 means at least five fields; shorter lines are
                        // dropped, and fields past the fifth are ignored. For example,
                        // "CALL1^14025.0^1234^CALL2^cq" gives DXCallSign CALL1, Frequency 14025.0,
                        // UTCstr 1234, Spotter CALL2 and Comments cq, with DXCountry left unset.
                        if (splitter.GetUpperBound(0) > 3)
                        {
                            DXClusterItem retItem = new DXClusterItem
                            {
                                DXCallSign = splitter[0],
                                Frequency = splitter[1],
                                UTCstr = splitter[2],
                                Spotter = splitter[3],
                                Comments = splitter[4]
                            };

                            theItems.Add(retItem);
                        }
                    }
                }
            }

            return theItems;
        }
        #endregion

        #region dx summit
        ///<summary>
        ///
        ///</summary>
        public List<DXClusterItem> BuildDXSummitClusterItemList(DXClusterURL.mHz theBand)
        {
            // Find and .Url run outside the try, so an unmapped band throws a
            // NullReferenceException that only LoadDXCluster's catch handles.
            string theUrl = DXSummitClusterURLS.Find(x => x.Frequency == theBand).Url;  
            
            //cancel right away if we're at an empty url
            if(string.IsNullOrEmpty(theUrl))
                 return null;

            // This list is returned empty when the page has a status other than OK or holds no pre
            // element.
            List<DXClusterItem> retVal = new List<DXClusterItem>();
            try
            {
                HtmlWeb web = new HtmlWeb();
                // HtmlWeb.Load fetches and parses the page in one call; StatusCode is read from
                // the same HtmlWeb instance afterwards.
                HtmlDocument document = web.Load(theUrl);
                document.OptionOutputAsXml = true;

                if (document.DocumentNode != null)
                {
                    // A page returned with any status other than 200 yields an empty list.
                    if (web.StatusCode == HttpStatusCode.OK)
                    {
                        ///content of the <pre> tag where the dxcluster is stored
                        HtmlNode preNode = document.DocumentNode.SelectSingleNode("//pre");

                        if (preNode != null)
                        {
                            ///each line contains the cluster string
                            string[] lines = preNode.InnerText.Trim().Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                            
                            // Uses at most the first 50 lines. The text was trimmed and then split
                            // on Environment.NewLine with empty entries removed.
                            for (int i = 0; i < 50 && i < lines.Length; i++)
                            {
                                string theLine = lines[i];

                                if (!string.IsNullOrEmpty(theLine))
                                {
                                    ///replace the &nbsp; from the cluster site in, and pad a line cut short (no country, or the trimmed last line) to the fixed columns
                                    theLine = HtmlEntity.DeEntitize(theLine).PadRight(85);

                                    // The fixed columns are: 0–13 spotter, 14–22 frequency, 23–35
                                    // DX call, 36–70 comment, 71–84 time, and 85 onward country.
                                    // The PadRight(85) above keeps every Substring within range.
                                    // For the time, "1234Z" at column 71 becomes "12" + ":" +
                                    // "34Z…", which trims to "12:34Z".
                                    DXClusterItem dxclusterItem = new DXClusterItem();

                                    //take the values from the string - they are explicitly split
                                    dxclusterItem.Spotter = theLine.Substring(0, 14).Replace("-@", "").Trim();
                                    dxclusterItem.Frequency = theLine.Substring(14, 9).Trim();
                                    // The "-@" marker is stripped from the DX call sign, as it is
                                    // from the spotter, before trimming.
                                    dxclusterItem.DXCallSign = theLine.Substring(23, 13).Replace("-@", "").Trim();
                                    dxclusterItem.Comments = theLine.Substring(36, 35).Trim();
                                    //the time is in 2 pieces, due to the other information before it e.g. dxcc
                                    dxclusterItem.UTCstr = (theLine.Substring(71, 2) + ":" + theLine.Substring(73, 12)).Trim();
                                    // Substring(85) returns an empty string when the padded line
                                    // is exactly 85 characters long, so a spot with no country
                                    // gets "".
                                    dxclusterItem.DXCountry = theLine.Substring(85).Trim();

                                    retVal.Add(dxclusterItem);
                                 }
                            }
                        }
                    }
                }
            }
            catch (WebException webex)
            {
                // Only WebException is caught and logged, after which the method returns the items
                // collected so far; other exception types propagate to LoadDXCluster.
                Helper.LogError("Error in BuildDXSummitClusterItemList " + webex.Message);
            }
            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a URL with the band it serves; both tables in DXCluster are lists of these, searched
    /// by Frequency.
    /// </summary>
    public class DXClusterURL
    {
        public string Url { get; set; }
        public mHz Frequency { get; set; }
        /// <summary>
        /// After AllBands, which is 0, the bands are declared from highest to lowest; Unknown has
        /// no URL in either table.
        /// </summary>
        public enum mHz
        {
            AllBands  = 0,
            Freq430mHz,
            Freq220mHz,
            Freq144mHz,
            Freq70mHz,
            Freq50mHz,
            Freq28mHz,
            Freq24mHz,
            Freq21mHz,
            Freq18mHz,
            Freq14mHz,
            Freq10mHz,
            Freq7mHz,
            Freq5mHz,
            Freq3_5mHz,
            Freq1_8mHz,
            Unknown
        }
    }
}
