/*
 * Declares a contract with settable serial settings (port name, baud rate, read and write
 * timeouts, RTS and DTR flags) and two calls: one takes a frequency as a string, the other closes
 * the port.
 */
namespace Soltebex.DXCluster.Common
{
    public interface IRig
    {
        string SerialPortInUse
        {
            get;
            set;
        }

        int BaudRate
        {
            get;
            set;
        }

        int ReadTimeout
        {
            get;
            set;
        }
        int WriteTimeout
        {
            get;
            set;
        }

        bool RtsEnable
        {
            get;
            set;
        }

        bool DtrEnable
        {
            get;
            set;
        }

        void SetFrequencyOnRig(string theFrequency);
        void CloseSerialPort();
    }
}
