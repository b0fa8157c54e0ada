/*
 * Controls a radio over a Bluetooth RFCOMM socket using five-byte CAT frames: four data bytes
 * followed by one command byte. OpenSerialPort builds the adapter, device and socket on the first
 * SetFrequencyOnRig or GetFrequencyAndModeOnRig call and keeps them in fields. CloseSerialPort
 * disposes all of them; it also runs after any error in a rig call, so the next call reconnects
 * from scratch. Both rig calls lock on the instance so that frames from different threads don't
 * interleave. GetAllBluetoothDevices and CanOpenPort are setup helpers that list paired device
 * names and test a connection, and each closes the link around its work.
 */
using Android.Bluetooth;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
 
namespace Soltebex.DXCluster.Common
{
    public static class Extension
    {
        /// <summary>
        /// Maps the mode byte that comes back as the fifth reply byte to ModeEnum; CAT_MODE_FMN and
        /// any byte not listed give Unknown.
        /// </summary>
        public static FT817nd.ModeEnum ToFT817ndMode(this int mode)
        {
            switch (mode)
            {
                case FT817nd.CatConstants.CAT_MODE_LSB: return FT817nd.ModeEnum.LSB;
                case FT817nd.CatConstants.CAT_MODE_USB: return FT817nd.ModeEnum.USB;
                case FT817nd.CatConstants.CAT_MODE_CW:  return FT817nd.ModeEnum.CW;
                case FT817nd.CatConstants.CAT_MODE_CWR: return FT817nd.ModeEnum.CWR;
                case FT817nd.CatConstants.CAT_MODE_AM:  return FT817nd.ModeEnum.AM;
                case FT817nd.CatConstants.CAT_MODE_FM:  return FT817nd.ModeEnum.FM;
                case FT817nd.CatConstants.CAT_MODE_DIG: return FT817nd.ModeEnum.DIG;
                case FT817nd.CatConstants.CAT_MODE_PKT: return FT817nd.ModeEnum.PKT;
                default:                                return FT817nd.ModeEnum.Unknown;
            }
        }
    }

    //CAT control for the FT-817ND
    public class FT817nd : IRig
    {
        /// <summary>
        /// These three are created on demand by OpenSerialPort, and CloseSerialPort disposes and
        /// nulls all of them, so a null field means that stage must be rebuilt.
        /// </summary>
        private BluetoothAdapter btAdapter;
        private BluetoothDevice btDevice;
        private BluetoothSocket btSocket;

        /// <summary>
        /// Holds the paired Bluetooth device name that OpenSerialPort matches exactly against
        /// BondedDevices.
        /// </summary>
        public string SerialPortInUse { get; set; }
        public int BaudRate { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool RtsEnable { get; set; }
        public bool DtrEnable { get; set; }

        /// <summary>
        /// track the state, so we don't poll the radio too often
        /// </summary>
        public static string LastBandUsed { get; set; }

        /// <summary>
        /// the entries GetAllBluetoothDevices returns instead of devices when the adapter can't be used
        /// </summary>
        public const string NoBluetoothAdapterFound = "No Bluetooth adapter found";
        /// <summary>
        /// A caller can compare a single returned entry against these constants to tell a status
        /// message from a device name.
        /// </summary>
        public const string BluetoothAdapterNotEnabled = "Bluetooth adapter not enabled";

        /// <summary>
        /// Set true only after OpenSerialPort completes every step; each rig call checks it to
        /// decide whether to connect first.
        /// </summary>
        private bool PortIsOpen { get; set; }

        public FT817nd(string serialPortInUse)
        {
            SerialPortInUse = serialPortInUse;
            PortIsOpen = false;
        }

        public FT817nd()
        {
            // Without a device name, OpenSerialPort finds no matching device until SerialPortInUse
            // is set.
            PortIsOpen = false;
        }

        public void SetFrequencyOnRig(string theFrequency)
        {
            // Null or empty input sends nothing and opens no connection.
            if (string.IsNullOrEmpty(theFrequency))
                return;

            // Locking on the instance keeps this frame from interleaving with a frequency query on
            // the same socket.
            lock (this)
            {
                try
                {
                    if (!PortIsOpen)
                    {
                        OpenSerialPort();
                    }

                    // The dot is turned into a comma and the text is parsed as Dutch, so "14200.0"
                    // becomes 14200.0; the value must have at most six integer digits for the
                    // layout below.
                    var frequency = Convert.ToDecimal(theFrequency.Replace(".", ","), new CultureInfo("nl-NL"));
                    // Formatting as 000000.00 gives nine characters with the decimal separator at
                    // index 6; for example, 14200.0 becomes "014200.00".
                    char[] freqs = string.Format("{0:000000.00}", frequency).ToCharArray();
                    // Each digit pair is parsed as hex, which packs it as BCD: "01", "42", "00",
                    // "00" become 0x01 0x42 0x00 0x00, down to 10 Hz steps. Index 6, the
                    // separator, is skipped, and CAT_FREQ_SET is the fifth, command byte.
                    var writeValue = string.Format("{0}{1}{2}{3}{4}", new object[] { Char.ConvertFromUtf32(Convert.ToInt32("0x" + freqs[0].ToString() + freqs[1], 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + freqs[2].ToString() + freqs[3], 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + freqs[4].ToString() + freqs[5], 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + freqs[7].ToString() + freqs[8], 16)),
                                                                                          Char.ConvertFromUtf32(CatConstants.CAT_FREQ_SET)
                                                                                        });

                    // ISO-8859-1 maps each char from 0 to 255 to exactly one byte, so the five
                    // chars become five bytes and writeValue.Length is also the byte count.
                    byte[] bytesOut = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(writeValue);
                    btSocket.OutputStream.Write(bytesOut, 0, writeValue.Length);
                }
                catch (Exception ex)
                {
                    // Any failure tears the connection down so the next call reconnects from
                    // scratch, and the exception is then rethrown to the caller.
                    CloseSerialPort();
                    System.Console.WriteLine(ex.Message);

                    throw;
                }
            }
        }

        public List<string> GetAllBluetoothDevices()
        {
            // Closing first drops any open link and the cached adapter before the default adapter
            // is read again.
            CloseSerialPort();

            btAdapter = BluetoothAdapter.DefaultAdapter;
            if (btAdapter == null)
            {
                System.Console.WriteLine("No Bluetooth adapter found");
                var paireds = new List<string>();
                paireds.Add(NoBluetoothAdapterFound);
                return paireds;
            }

            if (!btAdapter.IsEnabled)
            {
                System.Console.WriteLine("Bluetooth adapter not enabled");
                var paireds = new List<string>();
                paireds.Add(BluetoothAdapterNotEnabled);
                return paireds;
            }

            btAdapter.CancelDiscovery();

            // Returns the names of paired devices in alphabetical order; these are the values
            // SerialPortInUse is matched against.
            var devices = btAdapter.BondedDevices.Select(bd => bd.Name).OrderBy(x => x);
            var ret = devices.ToList<string>();

            // This also disposes the adapter obtained above, since CloseSerialPort releases every
            // cached field.
            CloseSerialPort();
            return ret;
        }

        ///<summary>
        /// checks whether we can open the configured port
        ///</summary>
        public bool CanOpenPort()
        {
            // Opens and then closes the link; true means that finding the adapter, finding the
            // named device and connecting the socket all succeeded.
            try
            {
                CloseSerialPort();
                OpenSerialPort();
                return true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                // The finally block closes the link even on success, so the caller never inherits
                // an open connection from this check.
                CloseSerialPort();
            }
        }

        private void OpenSerialPort()
        {
            // Reset first, so an exception partway through leaves PortIsOpen false.
            PortIsOpen = false;
            // Each stage is built only while its field is null; whether the adapter is enabled is
            // checked only when the adapter is first obtained.
            if (btAdapter == null)
            {
                btAdapter = BluetoothAdapter.DefaultAdapter;

                if (btAdapter == null)
                {
                    System.Console.WriteLine("No Bluetooth adapter found.");

                    throw new Exception("No Bluetooth adapter found.");
                }

                if (!btAdapter.IsEnabled)
                {
                    System.Console.WriteLine("Bluetooth adapter is not enabled.");
                    throw new Exception("Bluetooth adapter is not enabled.");
                }

                btAdapter.CancelDiscovery();
            }

            if (btDevice == null)
            {
                // Matches by exact device name; when two paired devices share a name, the first
                // one is used.
                btDevice = btAdapter.BondedDevices.Where(bd => bd.Name == SerialPortInUse).FirstOrDefault();

                if (btDevice == null)
                {
                    System.Console.WriteLine("Bluetooth device not found");
                    throw new Exception("Bluetooth device not found");
                }
            }

            if (btSocket == null)
            {
                // Connect blocks until the link is up or it throws; the 250 ms pause follows
                // before the first frame can be written.
                btSocket = btDevice.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805f9b34fb"));
                btSocket.Connect();
                Thread.Sleep(250);
            }

            PortIsOpen = true;
        }

        public void CloseSerialPort()
        {
            // Teardown runs socket, then device, then adapter, each behind a null check, so
            // repeated calls or a call on a never-opened instance just leave everything null.
            if (btSocket != null)
            {
                btSocket.Close();
                btSocket.Dispose();
                btSocket = null;
            }

            if (btDevice != null)
            {
                btDevice.Dispose();
                btDevice = null;
            }

            if (btAdapter != null)
            {
                btAdapter.Dispose();
                btAdapter = null;
            }

            PortIsOpen = false;
        }

        private void CloseSerialOnExit()
        {
            CloseSerialPort();
        }

        public FrequencyInfo GetFrequencyAndModeOnRig()
        {
            var freqInfo = new FrequencyInfo();
            // Uses the same instance lock as SetFrequencyOnRig, so a query and its five-byte reply
            // are not split by another frame.
            lock (this)
            {
                try
                {
                    if (!PortIsOpen)
                    {
                        OpenSerialPort();
                    }

                    // The query frame is four zero bytes ("0x" + 0 parses as 0) followed by
                    // CAT_RX_FREQ_CMD.
                    var writeValue = string.Format("{0}{1}{2}{3}{4}", new object[] { Char.ConvertFromUtf32(Convert.ToInt32("0x" + CatConstants.CAT_NULL_DATA, 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + CatConstants.CAT_NULL_DATA, 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + CatConstants.CAT_NULL_DATA, 16)),
                                                                                          Char.ConvertFromUtf32(Convert.ToInt32("0x" + CatConstants.CAT_NULL_DATA, 16)),
                                                                                          Char.ConvertFromUtf32(CatConstants.CAT_RX_FREQ_CMD)
                                                                                        });

                    byte[] bytesOut = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(writeValue);
                    btSocket.OutputStream.Write(bytesOut, 0, writeValue.Length);

                    byte[] response = new byte[5];
                    // Reads up to five reply bytes, four BCD frequency bytes and one mode byte.
                    // BitConverter gives "01-42-00-00"; removing the dashes and inserting a comma
                    // after six digits yields "014200,00", which is parsed as Dutch and written
                    // back in invariant culture as "14200.00".
                    btSocket.InputStream.Read(response, 0, 5);
                    //the first 4 bytes are the frequency in BCD, in 10 Hz: 01 42 00 00 is 014200.00 kHz
                    freqInfo.Frequency = Convert.ToDecimal(BitConverter.ToString(response, 0, 4).Replace("-", "").Insert(6, ","), new CultureInfo("nl-NL")).ToString(CultureInfo.InvariantCulture);
                    int mode = response[4];
                    freqInfo.Mode = mode.ToFT817ndMode();
                    return freqInfo;
                }
                catch (Exception ex)
                {
                    // On failure the connection is torn down and the error is only logged; unlike
                    // SetFrequencyOnRig, the caller gets null rather than an exception.
                    CloseSerialPort();
                    System.Console.WriteLine(ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Frequency is an invariant-culture string in the same units as the BCD reply, such as
        /// "14200.00".
        /// </summary>
        public class FrequencyInfo
        {
            public string Frequency { get; set; }
            public ModeEnum Mode { get; set; }
        }

        /// <summary>
        /// Single-byte CAT values: command bytes go last in a frame, while data values such as the
        /// modes go in the data bytes or come back in replies. Equal values in different groups,
        /// such as 0x0A for both CAT_MODE_DIG and CAT_SQL_CMD, therefore only mean something in
        /// their position.
        /// </summary>
        public static class CatConstants
        {
            public const int CAT_LOCK_ON     = 0x00;
            public const int CAT_LOCK_OFF    = 0x80;
            public const int CAT_PTT_ON      = 0x08;
            public const int CAT_PTT_OFF     = 0x88;
            public const int CAT_FREQ_SET    = 0x01;
            public const int CAT_MODE_SET    = 0x07;
            public const int CAT_MODE_LSB    = 0x00;
            public const int CAT_MODE_USB    = 0x01;
            public const int CAT_MODE_CW     = 0x02;
            public const int CAT_MODE_CWR    = 0x03;
            public const int CAT_MODE_AM     = 0x04;
            public const int CAT_MODE_FM     = 0x08;
            public const int CAT_MODE_DIG    = 0x0A;
            public const int CAT_MODE_PKT    = 0x0C;
            public const int CAT_MODE_FMN    = 0x88;
            public const int CAT_CLAR_ON     = 0x05;
            public const int CAT_CLAR_OFF    = 0x85;
            public const int CAT_CLAR_SET    = 0xF5;
            public const int CAT_VFO_AB      = 0x81;
            public const int CAT_SPLIT_ON    = 0x02;
            public const int CAT_SPLIT_OFF   = 0x82;
            public const int CAT_RPTR_OFFSET_CMD = 0x09;
            public const int CAT_RPTR_OFFSET_N = 0x09;
            public const int CAT_RPTR_OFFSET_P = 0x49;  
            public const int CAT_RPTR_OFFSET_S = 0x89;
            public const int CAT_RPTR_FREQ_SET = 0xF9;
            public const int CAT_SQL_CMD  = 0x0A;
            public const int CAT_SQL_DCS  = 0x0A;
            public const int CAT_SQL_DCS_DECD = 0x0B;
            public const int CAT_SQL_DCS_ENCD = 0x0C;
            public const int CAT_SQL_CTCSS    = 0x2A;
            public const int CAT_SQL_CTCSS_DECD = 0x3A;
            public const int CAT_SQL_CTCSS_ENCD = 0x4A;
            public const int CAT_SQL_OFF = 0x8A;
            public const int CAT_SQL_CTCSS_SET = 0x0B;
            public const int CAT_SQL_DCS_SET = 0x0C;
            public const int CAT_RX_DATA_CMD = 0xE7;
            public const int CAT_TX_DATA_CMD = 0xF7;
            public const int CAT_RX_FREQ_CMD = 0x03;
            public const int CAT_NULL_DATA = 0x00;
        }
        /// <summary>
        /// The declaration order differs from the CAT byte values, so convert reply bytes with
        /// ToFT817ndMode instead of casting.
        /// </summary>
        public enum ModeEnum
        {
            LSB,
            USB,
            CW,
            CWR,
            AM,
            FM,
            DIG,
            PKT,
            FMN,
            Unknown
        }

        public void SetMode(ModeEnum mode)
        {
            switch (mode)
            {
                case ModeEnum.LSB: char.ConvertFromUtf32(CatConstants.CAT_MODE_LSB); break;
                case ModeEnum.USB: char.ConvertFromUtf32(CatConstants.CAT_MODE_USB); break;
                case ModeEnum.CW:  char.ConvertFromUtf32(CatConstants.CAT_MODE_CW);  break;
                case ModeEnum.CWR: char.ConvertFromUtf32(CatConstants.CAT_MODE_CWR); break;
                case ModeEnum.AM:  char.ConvertFromUtf32(CatConstants.CAT_MODE_AM);  break;
                case ModeEnum.FM:  char.ConvertFromUtf32(CatConstants.CAT_MODE_FM);  break;
                case ModeEnum.DIG: char.ConvertFromUtf32(CatConstants.CAT_MODE_DIG); break;
                case ModeEnum.PKT: char.ConvertFromUtf32(CatConstants.CAT_MODE_PKT); break;
                case ModeEnum.FMN: char.ConvertFromUtf32(CatConstants.CAT_MODE_FMN); break;
            }
        }
    }
}
