/*
 * Maps callsigns to prefix records read from an XML stream, and offers text helpers built on that
 * lookup. The constructor deserializes the stream with XmlSerializer and builds a static
 * dictionary keyed by prefix. Every instance shares it, so only the first instance's stream is
 * read and later streams are ignored. FindPrefix serves the other public methods:
 * GetMainCallsignPart uses it to decide whether to strip a leading part, and GetCountry puts the
 * matched record's entity into display case through InitCapSmall.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Soltebex.HAM.DXCluster.Lite.Library.Entities;

namespace Soltebex.HAM.DXCluster.Lite.Library.Callsign
{
    public class CallsignHelper
    {
        /// <summary>
        /// Static, so it is filled once for all instances; it stays null until then, or when
        /// deserialization yields no data.
        /// </summary>
        protected static Dictionary<string, prefixesPrefix> PrefixDictionary;
        protected Stream thePrefixStream;

        public CallsignHelper(Stream prefixStream)
        {
            thePrefixStream = prefixStream;
            FillDictionary();
        }

        /// <summary>
        /// Removes the part before the / when it is shorter than the part after it. Assuming that is the prefix.
        /// </summary>
        /// <param name="callsign"></param>
        /// <returns></returns>
        public  string GetMainCallsignPart(string callsign)
        {
            // Input that matches no prefix comes back unchanged, and so does null or empty input.
            if (FindPrefix(callsign) == null)
            {
                return callsign;
            }
            string[] ingangscallsignparts = callsign.Split('/');
            if (ingangscallsignparts.GetUpperBound(0) > 0)
            {
                // Only the first two parts are compared. "PA/G4ABC" gives 2 < 5, so "PA/" is
                // removed and "G4ABC" is returned. "G4ABC/P" gives 5 ≥ 1 and stays as it is.
                if (ingangscallsignparts[0].Length < ingangscallsignparts[1].Length)
                {
                    // Replace removes every occurrence of the first part plus slash, not just the
                    // leading one.
                    string result = callsign.Replace(ingangscallsignparts[0]+"/", "");
                    return result.Trim();
                }
                else
                {
                    return callsign;
                }
            }
            return callsign;
        }

        /// <summary>
        /// Capitalizes the first letter of each word and upper cases common ham radio abbreviations
        /// </summary>
        /// <param name="tekst"></param>
        /// <returns></returns>
        public static string InitCapSmall(string tekst)
        {
            if (string.IsNullOrEmpty(tekst) || tekst.Trim() == "")
            {
                return tekst;
            }

            string resultString = "";

            // Uppercases the first character and each character after a space, and lowercases the
            // rest, so "UNITED STATES" becomes "United States".
            foreach (char c in tekst)
            {
                resultString += (resultString.Length == 0 || resultString[resultString.Length - 1] == ' ') ?
                    c.ToString().ToUpper() : c.ToString().ToLower();
            }
            // These replacements match substrings, so the same letter pairs inside longer words
            // are changed too.
            resultString = resultString.Replace("Cq", "CQ").Replace("cq", "CQ").Replace("Qsl", "QSL").
                Replace("Dx", "DX").Replace("Qso", "QSO").Replace("Psk", "PSK").Replace("psk", "PSK");
            return resultString;
        }

        protected void FillDictionary()
        {
            // Reads only while the shared dictionary is null, so later instances skip their own
            // stream.
            if (PrefixDictionary == null)
            {
                prefixes thePrefixes = ReadPrefixFile();
                PrefixDictionary = BuildDictionary(thePrefixes);
            }
        }

        protected prefixes ReadPrefixFile()
        {
            prefixes result = null;
            try
            {
                var ser = new XmlSerializer(typeof (prefixes));
                result = (prefixes) ser.Deserialize(thePrefixStream);
            }
            catch (Exception ex)
            {
                // Any read or parse failure is rethrown as a plain Exception that carries the
                // original message but not the inner exception.
                throw new Exception(string.Format("Error reading the prefixdata {0}", ex.Message));
            }
            return result;
        }


        protected Dictionary<string, prefixesPrefix> BuildDictionary(prefixes allPrefixes)
        {
            if (allPrefixes == null)
            {
                return null;
            }
            Dictionary<string, prefixesPrefix> result = null;
            int dubbelen = 0;
            try
            {
                result = new Dictionary<string, prefixesPrefix>();
                foreach (prefixesPrefix prefix in allPrefixes.Items)
                {
                    // Only records whose end value is empty are kept.
                    if (string.IsNullOrEmpty(prefix.end))
                    {
                        if (!result.ContainsKey(prefix.call))
                        {
                            // Keys keep the file's case and the default comparer is
                            // case-sensitive, while lookups are uppercased, so only uppercase keys
                            // can match.
                            result.Add(prefix.call, prefix);
                        }
                        else
                        {
                            prefixesPrefix existingPrefix = result[prefix.call];
                            dubbelen++;
                            // A duplicate call keeps the record with the larger integer record
                            // value: records "10" and "25" for one call leave "25". A non-numeric
                            // value makes int.Parse throw, and the error is rewrapped below.
                            if (int.Parse(prefix.record) > int.Parse(existingPrefix.record))
                            {
                                result[prefix.call] = prefix;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error putting the prefixes in the dictionary {0}", ex.Message));
            }
            return result;
        }
        /// <summary>
        /// Get the Prefix that fits to a callsign
        /// </summary>
        /// <param name="theCallSign"></param>
        /// <returns></returns>
        public prefixesPrefix FindPrefix(string theCallSign)
        {
            if (PrefixDictionary == null)
            {
                FillDictionary();
            }
            return FindPrefix(PrefixDictionary,
                                theCallSign);
        }


        /// <summary>
        /// Get the Prefix that fits to a callsign
        /// </summary>
        /// <param name="thePrefixes"></param>
        /// <param name="theCallSign"></param>
        /// <returns></returns>
        protected prefixesPrefix FindPrefix(Dictionary<string, prefixesPrefix> thePrefixes, string theCallSign)
        {
            if (thePrefixes == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(theCallSign))
            {
                return null;
            }
            theCallSign = theCallSign.Trim().ToUpper();
            prefixesPrefix result = null;
            string callTemp = "";
            // An exact key match wins over any shorter prefix.
            if(thePrefixes.ContainsKey(theCallSign))
            {
                return thePrefixes[theCallSign];
            }
            // Tries prefix lengths 1 to 3 and keeps the last hit, so the longest match wins. For
            // "PA3XYZ" with keys "P" and "PA", "PA" is returned. Prefixes longer than three
            // characters match only exactly.
            for (int i = 1; i <= 3; i++)
            {
                callTemp = theCallSign.Length < i ? theCallSign : theCallSign.Substring(0, i);
                    if (thePrefixes.ContainsKey(callTemp))
                    {
                        result = thePrefixes[callTemp];
                    }
            }
            
            return result;
        }


        /// <summary>
        /// Returns an empty string when no prefix matches or when the match has no entity.
        /// </summary>
        public  string GetCountry(string callsign)
        {
            string result = "";
            prefixesPrefix thePrefix = FindPrefix(callsign);
            if (thePrefix != null && !string.IsNullOrEmpty(thePrefix.entity))
            {
                result = thePrefix.entity;
                result = InitCapSmall(result);
            }

            return result;
        }

    }
}
