/*
 * Handles communication with the board over WinUSB, or forwards each send to a UART object while
 * BluetoothMode is set. The constructor enumerates matching devices, subscribes to device-change
 * notifications and builds a table of reply payload lengths that it also hands to the UART object.
 * Connect opens the chosen device, sends USB_CONNECT and starts a 500 ms watchdog. It then starts
 * a background task that reads framed replies: a command byte followed by either a fixed-length
 * payload from the table or, for STATUSMSG, bytes up to a 0x08 terminator. Each frame is passed to
 * the form through Invoke. The send helpers build byte frames from a command code, an optional
 * EFUSE_GATEWAY prefix and 16-bit values sent high byte first; Close cancels the reader and stops
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MadWizard.WinUSBNet;

namespace SSR_Device
{
    /// <summary>
    /// The connection flags and USB handles are plain fields that the UI thread, the polling task
    /// and the watchdog tick all read and write.
    /// </summary>
    public class USBIF
    {
        #region USB Command Definitions 

        /// <summary>
        /// Each value is cast to a byte and sent as the first byte of a frame, and the read loop in
        /// Connect uses the same codes to decide how many bytes follow, so values must stay below
        /// 256.
        /// </summary>
        public enum USBCMD
        {
            STATUSMSG = 1,
            USB_CONNECT = 2,
            TOGGLE_LED = 3,
            BOOTLD_DATA = 4,
            BOOTLD_HEADER = 5,
            BOOTLD_VERIFY = 6,

            BLDC_START = 32,
            BLDC_STOP = 33,
            BLDC_SET_DUTY = 34,

            /// <summary>
            /// The eFuse_ gateway helpers use this as their prefix byte, with the sub-command code
            /// in the next byte.
            /// </summary>
            EFUSE_GATEWAY = 35,             // Primitive command.

            EFUSE_ON = 36,                  // Turns every switch on - primitive
            EFUSE_OFF = 37,                 // Turns every swtich off - primitive
            EFUSE_RESET_ERROR = 38,         // Resets errors flags - Need to ready all installed boards errors - primitive
            EFUSE_CONFIG_PERIOD_SWITCH = 39,// Configures the periodic switching Mode - primitive ([0] = enable-byte; [1] count-byte; [2:3] = ontime; [4:5] = offtime)
            EFUSE_CONFIG = 40,              // Configures the the ssr_switch_config variable in sw_control: [0] = gdu_supply, [1] = zc_switch, [2] = leds_on
            EFUSE_SHORT_PULSE = 41,         // Fires a short double pulse. Pulse Length is given in multiple of 10ns
            EFUSE_SET_OCD_DUTY = 42,        // Updates OC Detection Threshold. Value is given in per mille duty range (value from 0-1000) -- upper bound is 800
            EFUSE_SAVE_CONFIG = 43,         // Pushes the configuration to XMC4700


            EFUSE_TEST_DESAT = 44,          // A double pulse is applied and the rDESAT settings in sw_control are read bak
            EFUSE_TEST_OCD = 45,            // A double pulse is applied and the OCD settings in sw_control are read back
            EFUSE_SET_DESAT_THR = 46,       // Set the threshold for desat detection (900 == 9V) in steps of 10mV
            EFUSE_START_READOUT = 47,       // Starts periodic readout of the LTC2328 (ADC_VAL) // Obsolet
            EFUSE_STOP_READOUT = 48,        // Stop periodic readout of the LTC2328 (ADC_VAL)  // Obsolet
            EFUSE_READ_ADC_VAL = 49,        // Transmitts the current ADC values (see eFuse.h for ADC mapping) // Obsolet
            EFUSE_STATUS_READBACK = 50,     // Returns internal variables to GUI - to be extended as needed  // Obsolet 
            EFUSE_SET_OCD_THR = 51,         // Setting over current detection threshold (at 10mV/div) // Obsolet
            EFUSE_SET_SOH_THR =52,          // Setting short over heatup threshold (at 10mV/div) // Obsolet...UPDATE

            EFUSE_STATUS = 53,              // No use - this returns a STATUSMSG when received from the board. It includes status information from flash startup (as long as the eFuse is powered)
            EFUSE_OFF_CLEAR = 54,           // Performes a EFUSE_OFF command and resets all local variables afterwards

            EFUSE_SC_FIRE = 55,             // Fires the preconfigured short circuit test pulse

            EFUSE_GATE_LEAKAGE_TEST = 56,   // Starts the gate leakage tester

            EFUSE_SWITCH_SOH_TEST = 57,     // Starts the switch-of-heating-protection test for HIGH current

            EFUSE_RECORDER_GETDATA = 58,

            EFUSE_RECORDER_TRIGGER = 59,

            EFUSE_RECORDER_GETSTATUS = 60,

            EFUSE_RECORDER_TRIGGER_CONFIG = 61,  // Configures trigger behavior cause we need more flexibility in this thing

            EFUSE_CONFIG_OVERTEMP = 62,     // Configures OTW and OTS temperature threshold

            EFUSE_CONFIG_GDU_SUPPLY = 63,   // Switch gdu supply from 12V to 14.5V

            EFUSE_SINGLE_PULSE = 64,         // Fires a single short pulse. Pulse Length is given in multiple of 10ns

            EFUSE_SC_PATTERN = 65,

            EFUSE_CONFIG_DESAT_COMP = 66

        }

        #endregion

        #region Communication Slaves

        /// <summary>
        /// Snapshot of the matching devices, replaced on each device-change message, so
        /// DeviceNumber refers to the list as it was last enumerated.
        /// </summary>
        USBDeviceInfo[] DeviceInfo;
        USBDevice WinUSBDevice;
        USBInterface WinUSBInterface;
        /// <summary>
        /// Public so the form can reach the UART path directly; it is built with the same
        /// payload-length dictionary instance the USB reader uses.
        /// </summary>
        public UARTIF BluetoothDevice;
        /// <summary>
        /// Zero-based index into DeviceInfo used by Connect; ScanDevices displays it as index plus
        /// one.
        /// </summary>
        public byte DeviceNumber { get; set; }

        /// <summary>
        /// Created anew by each Connect, and cancelled by Close or by the poll loop when a read
        /// fails.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Maps a received command byte to the number of payload bytes that follow it in the reply.
        /// </summary>
        Dictionary<USBCMD, ushort> USBCmdDataBytes = new Dictionary<USBCMD, ushort>();

        /// <summary>
        /// Apart from STATUSMSG, the poll loop accepts only the commands listed here and logs any
        /// other first byte as lost. For example, a USB_CONNECT reply is read as 1 + 6 = 7 bytes.
        /// </summary>
        private void setupUSBCmdDataBytes()
        {
            USBCmdDataBytes.Add(USBCMD.USB_CONNECT, 6);
            USBCmdDataBytes.Add(USBCMD.EFUSE_GATEWAY, 7);

            USBCmdDataBytes.Add(USBCMD.EFUSE_READ_ADC_VAL, 4);
            USBCmdDataBytes.Add(USBCMD.EFUSE_STATUS_READBACK, 64);

            USBCmdDataBytes.Add(USBCMD.EFUSE_RECORDER_GETDATA, 1027);    //1024+3

        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Every USB send path checks this before writing; it turns false on connect failure, lost
        /// reads, Disconnect or a watchdog tick.
        /// </summary>
        bool DeviceConnected = false;
        /// <summary>
        /// Disconnect sets this before disposing the device, so the read failure that follows in
        /// the poll loop is not logged as a lost connection; Connect clears it again.
        /// </summary>
        bool DisconnectRequested = false;

        /// <summary>
        /// Because this defaults to true, SendData and ToggleLED go to the UART object until it is
        /// set false, while CheckVersion always writes to USB.
        /// </summary>
        public bool BluetoothMode = true;

        #endregion

        Main myFormControl;

        /// <summary>
        /// A 500 ms watchdog that Connect starts; a USB_CONNECT reply stops it, otherwise its tick
        /// reports a communication failure.
        /// </summary>
        System.Windows.Forms.Timer Connecttimer;

        /// <summary>
        /// The payload table is filled before UARTIF receives it, because both readers share that
        /// same dictionary.
        /// </summary>
        public USBIF(Main myForm)
        {
            myFormControl = myForm;
            Connecttimer = new System.Windows.Forms.Timer();
            Connecttimer.Tick += new EventHandler(Connecttimer_Tick);
            Connecttimer.Interval = 500;

            DeviceChangeNotifier.Start();
            DeviceChangeNotifier.DeviceNotify += new DeviceChangeNotifier.DeviceNotifyDelegate(DeviceChangeNotifier_DeviceNotify);

            // Enumerates WinUSB devices registered under the given device interface GUID.
            DeviceInfo = USBDevice.GetDevices("{40EEA1EB-EF67-4D6A-AB0B-8BB588598704}");
            setupUSBCmdDataBytes();
            BluetoothDevice = new UARTIF(myForm, USBCmdDataBytes);

        }

        /// <summary>
        /// Re-enumerates on every device-change message but tells the form only when the count of
        /// matching devices changes, so a swap that keeps the count equal raises nothing. The form
        /// delegate runs on the UI thread through Invoke.
        /// </summary>
        void DeviceChangeNotifier_DeviceNotify(Message msg)
        {
            int PreviousDeviceCount = DeviceInfo.Length;
            DeviceInfo = USBDevice.GetDevices("{40EEA1EB-EF67-4D6A-AB0B-8BB588598704}");
            
            if(! (PreviousDeviceCount == DeviceInfo.Length))
            {
                myFormControl.Invoke(myFormControl.USBDeviceChangedDelegate);
            }      
        }

        /// <summary>
        /// Returns one entry per enumerated device, for example "1 - &lt;description&gt;" for index
        /// 0, or an empty array when none are present. Entry order matches DeviceInfo, so a
        /// selected entry's position can serve as DeviceNumber.
        /// </summary>
        public string[] ScanDevices()
        {
            
            string[] devicestr = new string[DeviceInfo.Length];
            byte devicecount = 0;
            foreach (USBDeviceInfo x in DeviceInfo)
            {
                devicestr[devicecount] = (devicecount +1).ToString() + " - " + x.DeviceDescription;
                devicecount++;
            }
            return devicestr;
        }

        #region Connect/Disconnect

        /// <summary>
        /// Any failure while opening DeviceInfo[DeviceNumber], including an index out of range, is
        /// caught and logged, and the poll task is then never started.
        /// </summary>
        public void Connect()
        {
            DisconnectRequested = false;
            try
            {
                WinUSBDevice = new USBDevice(DeviceInfo[DeviceNumber]);
                WinUSBInterface = WinUSBDevice.Interfaces[0];
                // This must be set before CheckVersion, which writes only while DeviceConnected is
                // true.
                DeviceConnected = true;
                // Sends USB_CONNECT; the watchdog started next expects the matching reply within
                // 500 ms.
                CheckVersion();
                Connecttimer.Start();
            }
            catch
            {
                myFormControl.Log("ERROR: Cannot connect to USB Device", Main.LogType.ERROR);
                DeviceConnected = false;
                Connecttimer.Stop();
                return;
            }
            //Start a task that polls the hid continously
            int delay = 1;
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = cancellationTokenSource.Token;
            // LongRunning asks the scheduler for a dedicated thread, since the pipe reads block.
            Task.Factory.StartNew(() =>
            {
                //continue polling until cancelled
                while (true)
                {
                    // Reads a single byte, the command code of the next frame, which decides how
                    // the rest of the frame is read.
                    byte[] device_data = new byte[1];
                    try
                    {
                        // If this read fails, for example after Disconnect disposes the device,
                        // the task ends; the loss is logged only when no disconnect was requested.
                        WinUSBInterface.InPipe.Read(device_data);
                    }
                    catch
                    {
                        if (!DisconnectRequested) myFormControl.Invoke(new MethodInvoker(delegate () {
                            myFormControl.Log("ERROR: Connection to device is lost", Main.LogType.ERROR);
                        }));
                        DeviceConnected = false;
                        cancellationTokenSource.Cancel();
                        return;
                    }

                    ushort NumberOfDataBytes = 0;
                    if (USBCmdDataBytes.ContainsKey((USBCMD)device_data[0]))
                    {
                        NumberOfDataBytes = USBCmdDataBytes[(USBCMD)device_data[0]];
                        // The payload goes into the same buffer after the command byte. For
                        // example, EFUSE_GATEWAY yields an 8-byte array with byte 0 = 35 and bytes
                        // 1 to 7 holding the payload.
                        byte[] final_data = new byte[NumberOfDataBytes + 1];
                        final_data[0] = device_data[0];
                        try
                        {
                            WinUSBInterface.InPipe.Read(final_data,1,NumberOfDataBytes);
                        }
                        catch
                        {
                            // An incomplete frame is dropped; a lost link fails the next read.
                            continue;
                        }
                        
                        // Invoke blocks this task until the form has handled the frame on the UI
                        // thread, so frames reach the form one at a time in arrival order.
                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, new object[] { final_data });
                        // Only the USB_CONNECT reply stops the watchdog that Connect started.
                        if(device_data[0] == (byte)USBCMD.USB_CONNECT)
                            Connecttimer.Stop();
                    }
                    // Data = STATUSMSG. As we do not know the length needed, keep receiving data until the end sign (0x08) is transmitted
                    else if(device_data[0] == (byte)USBCMD.STATUSMSG)
                    {
                        // 101-byte buffer, doubled when a message outgrows it; bytes after the
                        // 0x08 end sign stay zero.
                        NumberOfDataBytes = 100;
                        byte[] final_data = new byte[NumberOfDataBytes + 1];
                        final_data[0] = device_data[0];                      
                        // Index where the next received byte is stored; the 0x08 terminator is
                        // stored as well.
                        int byte_counter = 1;

                        // End Ending-Signatur 0x08
                        while (device_data[0] != 0x08)
                        {                            
                            WinUSBInterface.InPipe.Read(device_data);
                            // Example: after 100 payload bytes byte_counter is 101, equal to the
                            // length, so the buffer grows to 202 before the next write.
                            if (byte_counter == final_data.Length)
                                Array.Resize(ref final_data, byte_counter * 2);
                            final_data[byte_counter] = device_data[0];
                            byte_counter++;
                        }

                        myFormControl.Invoke(myFormControl.DataReceivedDelegate, new object[] { final_data });
                    }
                    else
                    {
                        // An unknown command byte is logged and dropped, and each following byte
                        // is then read as a new command code.
                        myFormControl.Invoke(new MethodInvoker(delegate (){
                            myFormControl.Log("ERROR: Received Byte is lost", Main.LogType.ERROR);
                        }));
                    }

                    //wait before continuing the loop
                    System.Threading.Thread.Sleep(delay);

                    //exit if cancel requested
                    if (token.IsCancellationRequested)
                        return;
                }
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Does not cancel the token; the poll task ends once its pending read fails after the
        /// device is disposed. Exceptions from Dispose, such as when no device was ever opened, are
        /// ignored.
        /// </summary>
        public void Disconnect()
        {
            DisconnectRequested = true;
            try
            {
                WinUSBDevice.Dispose();
                WinUSBInterface = null;
            }
            catch
            { }
            DeviceConnected = false;
            myFormControl.Invoke(new MethodInvoker(delegate()
            {
                myFormControl.Log("XMC Board Disconnected", Main.LogType.STANDARD);
            }));

        }

        /// <summary>
        /// A tick means no USB_CONNECT reply arrived within 500 ms of Connect. The device is only
        /// marked disconnected; the handles and the poll task are left as they are.
        /// </summary>
        private void Connecttimer_Tick(object sender, EventArgs e)
        {
            DeviceConnected = false;
            myFormControl.Invoke(new MethodInvoker(delegate ()
            {
                myFormControl.Log("ERROR: Communication failure to XMC Board - reconnect USB", Main.LogType.ERROR);
            }));
            Connecttimer.Stop();
        }


        #endregion

        #region Public Functions

        /// <summary>
        /// Returns the last value written by any thread; the poll task or the watchdog can turn it
        /// false without any call from the caller.
        /// </summary>
        public bool IsConnected()
        {
            return DeviceConnected;
        }

        /// <summary>
        /// The poll loop checks for cancellation only after its current read returns and it has
        /// slept, so a blocked read keeps the task waiting. Exceptions are swallowed so Close does
        /// not throw.
        /// </summary>
        public void Close()
        {
            //Close all connections
            try
            {
                cancellationTokenSource?.Cancel();
                DeviceChangeNotifier.Stop();
            }
            catch
            {

            }
        }

        #endregion
        #region SendData Functions

        /// <summary>
        /// Always uses USB, unlike SendData, and sleeps 10 ms after the attempt whether or not it
        /// wrote.
        /// </summary>
        public void CheckVersion()
        {
            byte[] output_buffer = new byte[1];
            output_buffer[0] = (byte)USBCMD.USB_CONNECT;
            if (DeviceConnected)
                WinUSBInterface.OutPipe.Write(output_buffer);
            else
                myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// With BluetoothMode set, the byte goes to UARTIF; otherwise it is written as a one-byte
        /// USB transfer followed by a 10 ms pause that spaces out consecutive commands.
        /// </summary>
        public void SendData(byte data)
        {
            if (!BluetoothMode)
            {
                byte[] output_buffer = new byte[1];
                output_buffer[0] = data;
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(output_buffer);
                else
                    myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                System.Threading.Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(data);
        }

        /// <summary>
        /// Sends the whole array as one transfer; every multi-byte command helper below ends up
        /// here.
        /// </summary>
        public void SendData(byte[] dataarray)
        {
            if (!BluetoothMode)
            {
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(dataarray);
                else
                    myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                System.Threading.Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(dataarray);
        }

        /// <summary>
        /// ASCII-encodes the text for USB, so any non-ASCII character becomes '?'. In Bluetooth
        /// mode the string itself is passed on.
        /// </summary>
        public void SendData(string data) 
        {
            if (!BluetoothMode)
            {
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(StringToByteArray(data));
                else
                    myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
                System.Threading.Thread.Sleep(10);
            }
            else
                BluetoothDevice.SendData(data);
        }
        /// <summary>
        /// Unlike the SendData paths, no 10 ms pause follows the USB write.
        /// </summary>
        public void ToggleLED()
        {
            if (!BluetoothMode)
            {
                byte[] data = new byte[1];
                data[0] = (byte)USBCMD.TOGGLE_LED;
                if (DeviceConnected)
                    WinUSBInterface.OutPipe.Write(data);
                else
                    myFormControl.Log("ERROR: Device is not Connected", Main.LogType.ERROR);
            }
            else
                BluetoothDevice.ToggleLED();
        }
        private byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        
        /// <summary>
        /// Sends EFUSE_ON as a bare command byte, without the gateway prefix that eFuse_ON adds.
        /// </summary>
        public void SSR_ON()
        {
            SendData((byte)USBCMD.EFUSE_ON);
        }
        public void SSR_OFF()
        {
            SendData((byte)USBCMD.EFUSE_OFF);
        }

        public void SSR_ResetErrors()
        {
            SendData((byte)USBCMD.EFUSE_RESET_ERROR);
        }
            
        /// <summary>
        /// The frame is 7 bytes with both times sent high byte first. For example, ontime 1000
        /// (0x03E8) becomes 0x03 and 0xE8 at indices 3 and 4.
        /// </summary>
        public void SSR_PeriodicSwitching(byte enable, byte count, UInt16 ontime, UInt16 offtime)
        {
            byte[] data = new byte[7];
            data[0] = (byte)USBCMD.EFUSE_CONFIG_PERIOD_SWITCH;
            data[1] = enable;
            data[2] = count;                // Currently not supported
            data[3] = (byte)(ontime >> 8);
            data[4] = (byte)(ontime);
            data[5] = (byte)(offtime >> 8);
            data[6] = (byte)(offtime);
            SendData(data);
        }

        /// <summary>
        /// Packs the four flags into bits 0 to 3 in parameter order; for example, zc_switch and
        /// fwd_cut set gives 0x05.
        /// </summary>
        public void SSR_UpdateSettings(bool zc_switch, bool zv_switch, bool fwd_cut, bool rev_cut)
        {
            byte value = 0x00;
            value |= (byte)(zc_switch == true ? 0x01: 0x00);
            value |= (byte)(zv_switch == true ? 0x02 : 0x00);
            value |= (byte)(fwd_cut == true ? 0x04 : 0x00);
            value |= (byte)(rev_cut == true ? 0x08 : 0x00);
            byte[] data = new byte[2];
            data[0] = (byte)USBCMD.EFUSE_CONFIG;
            data[1] = value;
            SendData(data);
        }

        /// <summary>
        /// Gateway-wrapped: byte 1 holds the sub-command and the 16-bit length follows, high byte
        /// first.
        /// </summary>
        public void eFuse_ShortPulse(UInt16 length)
        {
            byte[] data = new byte[4];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SHORT_PULSE;
            data[2] = (byte)(length >> 8);
            data[3] = (byte)(length);
            SendData(data);
        }
        /// <summary>
        /// Sent without the gateway prefix; for example, 800 goes out as 0x03, 0x20.
        /// </summary>
        public void SSR_OCD_threshold(UInt16 DutyCycle)
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_SET_OCD_DUTY;
            data[1] = (byte)(DutyCycle >> 8);
            data[2] = (byte)(DutyCycle);
            SendData(data);
        }
        public void SSR_SaveConfigToEEPROM()
        {
            SendData((byte)USBCMD.EFUSE_SAVE_CONFIG);
        }

        
        // After Gateway the difference between 2L2Q and 2L3Q Boards is implemented via EFUSE_TYPE_2L2Q / _2L3Q ofdefines
        // In total 4 different gateway functions are available: SPI, Low power and low function mode, Switching and Diagnostic togggle (Mode switch)

        #region eFuse gateway functions

        public void eFuse_SendSPI()
        {
            // A gateway frame with two fixed bytes after the prefix; unlike the helpers below, it
            // does not take its sub-command from USBCMD.
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = 0xAA; //EFUSE_SPI
            data[2] = 0xBB;
            SendData(data);
        }

        /// <summary>
        /// Every 3-byte gateway helper of this shape leaves its third byte at zero and sends it.
        /// </summary>
        public void eFuse_ON()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_ON;
            SendData(data);
        }

        public void eFuse_OFF()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_OFF;
            SendData(data); 
        }

        public void eFuse_OFFandCLR()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_OFF_CLEAR;
            SendData(data);
        }

        public void eFuse_ResetErrors()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_RESET_ERROR;
            SendData(data);
        }

        public void eFuse_TestDESAT()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_TEST_DESAT;
            SendData(data);
        }

        public void eFuse_TestOCD()
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_TEST_OCD;
            SendData(data);
        }

        /// <summary>
        /// The argument is sent after the sub-command as a threshold value, high byte first; for
        /// example, 900 goes out as 0x03, 0x84.
        /// </summary>
        public void eFuse_DESAT_threshold(UInt16 DutyCycle)
        {
            byte[] data = new byte[4];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SET_DESAT_THR;
            data[2] = (byte)(DutyCycle >> 8);
            data[3] = (byte)(DutyCycle);
            SendData(data);
        }

        /// <summary>
        /// Uses the same 4-byte layout as eFuse_DESAT_threshold, with a different sub-command.
        /// </summary>
        public void eFuse_ocd_threshold(UInt16 DutyCycle)
        {
            byte[] data = new byte[4];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SET_OCD_THR;
            data[2] = (byte)(DutyCycle >> 8);
            data[3] = (byte)(DutyCycle);
            SendData(data);
        }

        /// <summary>
        /// Uses the same 4-byte layout as eFuse_DESAT_threshold, with the EFUSE_SET_SOH_THR
        /// sub-command.
        /// </summary>
        public void eFuse_soh_threshold(UInt16 DutyCycle)
        {
            byte[] data = new byte[4];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SET_SOH_THR;
            data[2] = (byte)(DutyCycle >> 8);
            data[3] = (byte)(DutyCycle);
            SendData(data);
        }

        /// <summary>
        /// Sent as a bare command byte rather than through the gateway, as is the stop command
        /// below.
        /// </summary>
        public void eFuse_StartPeriodicReadout()
        {
            SendData((byte)USBCMD.EFUSE_START_READOUT);
        }
        
        public void eFuse_StopPeriodicReadout()
        {
            SendData((byte)USBCMD.EFUSE_STOP_READOUT);
        }

        /// <summary>
        /// Like eFuse_FirePattern, this is sent as a bare command byte without the gateway prefix.
        /// </summary>
        public void eFuse_FireShort()
        {
            SendData((byte)USBCMD.EFUSE_SC_FIRE);
        }

        public void eFuse_FirePattern()
        {
            SendData((byte)USBCMD.EFUSE_SC_PATTERN);
        }

        /// <summary>
        /// A two-byte gateway frame with no parameter, the same as eFuse_SwitchSOHTest.
        /// </summary>
        public void eFuse_GateLeakageTest()
        {
            byte[] data = new byte[2];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_GATE_LEAKAGE_TEST;
            SendData(data);
        }
         
        public void eFuse_SwitchSOHTest()
        {
            byte[] data = new byte[2];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SWITCH_SOH_TEST;
            SendData(data);
        }

        /// <summary>
        /// A six-byte frame: the gateway prefix, the sub-command, then the four one-byte arguments
        /// in parameter order.
        /// </summary>
        public void eFuse_eFuseRecorderTrigger(byte prescaler, byte ch_sel1, byte ch_sel2, byte recorder_trigger)
        {
            byte[] data = new byte[6];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_RECORDER_TRIGGER;
            data[2] = prescaler;
            data[3] = ch_sel1;
            data[4] = ch_sel2;
            data[5] = recorder_trigger;
            SendData(data);
        }

        /// <summary>
        /// Requests recorder data with a bare command byte; the poll loop frames the reply using
        /// the EFUSE_RECORDER_GETDATA entry of the payload table.
        /// </summary>
        public void eFuse_eFuseRecorderReadout()
        {
            SendData((byte)USBCMD.EFUSE_RECORDER_GETDATA);
        }

        public void eFuse_eFuseRecorderGetStatus()
        {
            byte[] data = new byte[2];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_RECORDER_GETSTATUS;
            SendData(data);
        }

        /// <summary>
        /// Three-byte gateway frame; trigger_sel is passed through unchanged.
        /// </summary>
        public void eFuse_eFuseRecorderTriggerConfig(byte trigger_sel)
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_RECORDER_TRIGGER_CONFIG;
            data[2] = trigger_sel;
            SendData(data);
        }

        /// <summary>
        /// Both thresholds are sent high byte first, otw before ots; for example, otw 300 gives
        /// 0x01, 0x2C at indices 2 and 3.
        /// </summary>
        public void eFuse_ConfigOverTemp(UInt16 otw, UInt16 ots)
        {
            byte[] data = new byte[6];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_CONFIG_OVERTEMP;
            data[2] = (byte)(otw >> 8);
            data[3] = (byte)otw;
            data[4] = (byte)(ots >> 8);
            data[5] = (byte)ots;
            SendData(data);
        }

        /// <summary>
        /// The mode byte is forwarded unchanged after the sub-command.
        /// </summary>
        public void eFuse_ConfigGDUSupply(byte hv_mode)
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_CONFIG_GDU_SUPPLY;
            data[2] = hv_mode;
            SendData(data);
        }

        /// <summary>
        /// Uses the same layout as eFuse_ShortPulse, with the EFUSE_SINGLE_PULSE sub-command.
        /// </summary>
        public void eFuse_SinglePulse(UInt16 pulse_length)
        {
            byte[] data = new byte[4];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_SINGLE_PULSE;
            data[2] = (byte)(pulse_length >> 8);
            data[3] = (byte)(pulse_length);
            SendData(data);
        }

        /// <summary>
        /// The comparator mode byte is forwarded unchanged in the third position.
        /// </summary>
        public void eFuse_ConfigDESATComp(byte comp_mode)
        {
            byte[] data = new byte[3];
            data[0] = (byte)USBCMD.EFUSE_GATEWAY;
            data[1] = (byte)USBCMD.EFUSE_CONFIG_DESAT_COMP;
            data[2] = comp_mode;
            SendData(data);
        }


        #endregion

        #endregion

    }
}
