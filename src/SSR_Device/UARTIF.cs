/*
 * Carries the command protocol over a serial port. Outgoing commands go out as fixed 16-byte
 * frames padded with zeros, and a background task splits the incoming bytes into frames and hands
 * them to the main form. The caller sets Port and then calls Connect, which opens the port, sends
 * the connect command and starts the reader; Close cancels the reader and closes the port. The
 * reader gets frame lengths from the command-to-length dictionary passed to the constructor, reads
 * status messages up to a backspace byte, and forwards any other byte on its own.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SSR_Device
{
    public class UARTIF
    {
        /// <summary>
        /// Static, so every instance shares one port, and each constructor call replaces it.
        /// </summary>
        private static SerialPort MySerialPort;
        private Main myFormControl;
        /// <summary>
        /// Maps a command byte to the number of data bytes that follow it; commands missing from
        /// the map are not read as framed data.
        /// </summary>
        private Dictionary<USBIF.USBCMD, ushort> USBCmdDataBytes;
        private CancellationTokenSource cancellationTokenSource;

        public string Port
        {
            get { return MySerialPort.PortName; }
            set { MySerialPort.PortName = value; }
        }

        public UARTIF(Main myForm, Dictionary<USBIF.USBCMD, ushort> CmdDataBytes)
        {
            myFormControl = myForm;
            USBCmdDataBytes = CmdDataBytes;
            // Port name and 115200 baud 8N1 are defaults; the Port property changes the name
            // before Connect opens it.
            MySerialPort = new SerialPort("COM18", 115200, Parity.None, 8, StopBits.One);
        }

        public string[] ScanPorts()
        {
            return SerialPort.GetPortNames();
        }

        public void Connect()
        {
            try
            {
                MySerialPort.Open();
                // After the port opens, the code waits 100 ms and then sends the connect command;
                // any exception in this sequence is logged and the port is closed, so the reader
                // below starts only on success.
                Thread.Sleep(100);
                CheckVersion();
            }
            catch
            {
                myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Connection to COM Port failed", Main.LogType.ERROR); });
                MySerialPort.Close();
            }

            if(MySerialPort.IsOpen)
            {
                byte[] ReceiveBuffer = new byte[1];
                int numberofdatabytes = 0;
                byte CMDByte = 0;
                int indexptr = 1;
                int delay = 1; // 1ms delay for looking for new data

                // Cancellation Token
                cancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = cancellationTokenSource.Token;

                // LongRunning gives the reader its own thread, which polls BytesToRead every 1 ms
                // and checks the token only after that sleep.
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        if (MySerialPort.BytesToRead > 0)
                        {
                            // Every frame begins with one command byte, which picks how the bytes
                            // after it are read.
                            MySerialPort.Read(ReceiveBuffer, 0, 1);  // read CMD Byte 
                            CMDByte = ReceiveBuffer[0];
                            indexptr = 1;

                            if (USBCmdDataBytes.ContainsKey((USBIF.USBCMD)CMDByte))
                            {
                                numberofdatabytes = USBCmdDataBytes[(USBIF.USBCMD)CMDByte];
                                // The frame keeps the command byte at index 0, so a command with 4
                                // data bytes yields a 5-byte array.
                                byte[] InputData = new byte[numberofdatabytes + 1];
                                InputData[0] = ReceiveBuffer[0];

                                while (numberofdatabytes > 0)
                                {
                                    // Reads one byte at a time; Read returns as soon as one byte
                                    // is there, so the loop waits for each byte to arrive.
                                    MySerialPort.Read(InputData, indexptr, 1);
                                    indexptr++;
                                    numberofdatabytes--;

                                    if (numberofdatabytes <= 0)
                                    {
                                        CMDByte = 0;
                                        try
                                        {
                                            // Invoke runs the handler on the form's thread and
                                            // waits for it, so this reader does not continue until
                                            // the frame has been handled; exceptions from the
                                            // handler are swallowed here.
                                            myFormControl.Invoke(myFormControl.DataReceivedDelegate, InputData);
                                        }
                                        catch
                                        {

                                        }

                                        break;
                                    }
                                }
                            }
                            else if (CMDByte == (byte)USBIF.USBCMD.STATUSMSG)  // ASCII Debug Message
                            {
                                byte[] tempbuffer = new byte[100 + 1];
                                tempbuffer[0] = ReceiveBuffer[0];
                                // The message runs up to a backspace byte, which is dropped. For
                                // command byte, 'O', 'K', backspace, the form receives 3 bytes:
                                // the command, 'O' and 'K'.
                                while (tempbuffer[indexptr - 1] != '\b')
                                {
                                    // A message longer than the buffer doubles it.
                                    if (indexptr == tempbuffer.Length)
                                        Array.Resize(ref tempbuffer, indexptr * 2);
                                    MySerialPort.Read(tempbuffer, indexptr, 1);
                                    if (tempbuffer[indexptr] == '\b')
                                    {
                                        CMDByte = 0;

                                        byte[] OutputByteArray = new byte[indexptr];
                                        Array.Copy(tempbuffer, OutputByteArray, indexptr);

                                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, OutputByteArray);
                                        break;
                                    }
                                    indexptr++;
                                }
                            }
                            else
                            {
                                CMDByte = 0;
                                // The shared one-byte buffer can be passed as is, because Invoke
                                // returns only after the handler has finished with it.
                                myFormControl.Invoke(myFormControl.DataReceivedDelegate, ReceiveBuffer);
                            }
                        }

                        Thread.Sleep(delay);

                        if (token.IsCancellationRequested)
                            break;
                    }
                }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Exceptions from either step are swallowed, so Close can be called even when the reader
        /// was never started.
        /// </summary>
        public void Close()
        {
            try
            {
                cancellationTokenSource.Cancel();
                MySerialPort.Close();
            }
            catch
            {

            }
        }

        public bool IsConnected()
        {
            return MySerialPort.IsOpen;
        }

        /// <summary>
        /// Sends the connect command as a 16-byte frame with the command in byte 0 and zeros after
        /// it; the reply comes back through the reader like any other frame.
        /// </summary>
        public void CheckVersion()
        {
            byte[] sendArray = new byte[16];
            sendArray[0] = (byte)USBIF.USBCMD.USB_CONNECT;
            if (MySerialPort.IsOpen)
                MySerialPort.Write(sendArray, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR); });

            Thread.Sleep(10);
        }

        public void SendData(byte data)
        {
            byte[] sendArray = new byte[16];
            sendArray[0] = data;
            if (MySerialPort.IsOpen)
                MySerialPort.Write(sendArray, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR); });

            // The 10 ms pause after every send puts space between frames sent one after another.
            Thread.Sleep(10);
        }

        public void SendData(byte[] dataarray)
        {
            byte[] sendArray = new byte[16];

            // Shorter arrays are padded with zeros up to 16 bytes; an array longer than 16 makes
            // Array.Copy throw an ArgumentException before anything is written.
            Array.Copy(dataarray, sendArray, dataarray.Length);
            if (MySerialPort.IsOpen)
            {
                MySerialPort.Write(sendArray, 0, 16);
            }
            else
                myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR); });

            Thread.Sleep(10);
        }

        public void SendData(string data)
        {
            // Sends nothing; only an error is logged.
            myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Sending String in Bluetooth mode not implemented", Main.LogType.ERROR); });
        }

        /// <summary>
        /// Same frame as SendData with the TOGGLE_LED command byte.
        /// </summary>
        public void ToggleLED()
        {
            byte[] sendArray = new byte[16];
            sendArray[0] = (byte)USBIF.USBCMD.TOGGLE_LED;
            if (MySerialPort.IsOpen)
                MySerialPort.Write(sendArray, 0, 16);
            else
                myFormControl.Invoke((MethodInvoker)delegate () { myFormControl.Log("ERROR: Port is not Open", Main.LogType.ERROR); });

            Thread.Sleep(10);
        }
    }
}
