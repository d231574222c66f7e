using System;
using System.IO;
using System.Threading.Tasks;

namespace Utils
{
    /// <summary>
    /// The printer's USB port, a device path such as /dev/usb/lp0, opened when first used.
    /// </summary>
    public class UsbDevice
    {
        private readonly string path;
        private FileStream stream;
        private FileStream reader;
        private byte[] readBuffer;
        private Task<int> pendingRead;

        public UsbDevice(string path)
        {
            this.path = path;
        }

        private FileStream Stream
        {
            get { return stream ?? (stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite)); }
        }

        /// <summary>
        /// Reads have a buffer of their own on the same handle: Mono would send what is left in a
        /// shared buffer with the next write.
        /// </summary>
        private FileStream Reader
        {
            get { return reader ?? (reader = new FileStream(Stream.SafeFileHandle, FileAccess.Read)); }
        }

        public void Write(byte[] data, int timeOut)
        {
            Task write = Task.Run(() =>
            {
                Stream.Write(data, 0, data.Length);
                Stream.Flush();
            });
            if (!write.Wait(timeOut))
                throw new TimeoutException("USB write to " + path + " took over " + timeOut + " ms");
        }

        /// <summary>
        /// Returns what the printer answered, or nothing when no answer came within timeOut;
        /// a read still waiting then takes the next answer.
        /// </summary>
        public byte[] Read(int count, int timeOut)
        {
            if (pendingRead == null)
            {
                readBuffer = new byte[count];
                pendingRead = Reader.ReadAsync(readBuffer, 0, count);
            }
            if (!pendingRead.Wait(timeOut))
                return new byte[0];
            byte[] answer = new byte[pendingRead.Result];
            Array.Copy(readBuffer, answer, answer.Length);
            pendingRead = null;
            return answer;
        }
    }
}
