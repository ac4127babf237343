// Stand-in for the WinUSBNet library, which no package registry serves, with only the members
// USBIF calls. A board is a TCP endpoint on this machine instead of a WinUSB device: the
// WINUSB_BOARDS setting lists them as host:port, separated by ';'. Each write goes out as one
// transfer, a 2-byte little-endian length followed by the bytes; reads take the board's stream.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace MadWizard.WinUSBNet
{
    public class USBDeviceInfo
    {
        internal string Address;
        public string DeviceDescription { get { return "XMC Board at " + Address; } }
    }

    public class USBDevice : IDisposable
    {
        private TcpClient client;
        public USBInterface[] Interfaces;

        /// <summary>
        /// Every listed board counts as one of the interface guid's devices.
        /// </summary>
        public static USBDeviceInfo[] GetDevices(string guid)
        {
            string boards = Environment.GetEnvironmentVariable("WINUSB_BOARDS") ?? "";
            return boards.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(address => new USBDeviceInfo { Address = address }).ToArray();
        }

        public USBDevice(USBDeviceInfo info)
        {
            string[] address = info.Address.Split(':');
            client = new TcpClient(address[0], int.Parse(address[1]));
            Interfaces = new[] { new USBInterface(client.GetStream()) };
        }

        /// <summary>
        /// Closing the link makes a read that waits on another thread throw.
        /// </summary>
        public void Dispose()
        {
            client.Close();
        }
    }

    public class USBInterface
    {
        public USBPipe InPipe, OutPipe;

        internal USBInterface(Stream stream)
        {
            InPipe = OutPipe = new USBPipe(stream);
        }
    }

    public class USBPipe
    {
        private Stream stream;

        internal USBPipe(Stream stream)
        {
            this.stream = stream;
        }

        public int Read(byte[] buffer)
        {
            return Read(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Blocks until all the bytes asked for have come; a closed link throws.
        /// </summary>
        public int Read(byte[] buffer, int offset, int length)
        {
            for (int done = 0; done < length; )
            {
                int count = stream.Read(buffer, offset + done, length - done);
                if (count == 0)
                    throw new IOException("The board closed the link");
                done += count;
            }
            return length;
        }

        public void Write(byte[] buffer)
        {
            byte[] transfer = new byte[buffer.Length + 2];
            transfer[0] = (byte)buffer.Length;
            transfer[1] = (byte)(buffer.Length >> 8);
            buffer.CopyTo(transfer, 2);
            stream.Write(transfer, 0, transfer.Length);
        }
    }
}
