using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SSR_Device
{
    /// <summary>
    /// The main window: connects over USB or the serial (Bluetooth) link, sends the board's
    /// commands and logs its replies, which both links hand to DataReceivedDelegate on the UI
    /// thread.
    /// </summary>
    public partial class Main : Form
    {
        public enum LogType { STANDARD, ERROR }

        public Action<byte[]> DataReceivedDelegate;
        public MethodInvoker USBDeviceChangedDelegate;

        /// <summary>
        /// 12-bit counts (5 V full scale) of a 10 kOhm NTC (B = 3435 K) under a 10 kOhm pull-up
        /// to the reference, every 5 °C from -40 °C to 150 °C; 25 °C gives half scale.
        /// </summary>
        public UInt16[] NTC_Board_LUT = { 3937, 3883, 3814, 3730, 3628, 3508, 3368, 3211, 3038, 2851, 2654, 2452, 2249, 2048, 1854, 1670, 1497, 1337, 1191, 1059, 941, 835, 741, 657, 584, 519, 462, 412, 368, 329, 295, 265, 238, 215, 194, 176, 159, 145, 132 };
        private const int NTC_LUT_START = -40;
        private const int NTC_LUT_STEP = 5;

        private USBIF XMCDevice;
        private RecorderWindow Recorder;

        public Main()
        {
            InitializeComponent();
            DataReceivedDelegate = DataReceived;
            USBDeviceChangedDelegate = ListUSBDevices;
            XMCDevice = new USBIF(this);
            Recorder = new RecorderWindow(XMCDevice, this);
            ListUSBDevices();
            cb_com_ports.Items.AddRange(XMCDevice.BluetoothDevice.ScanPorts());
            if (cb_com_ports.Items.Count > 0)
                cb_com_ports.SelectedIndex = 0;
        }

        public void Log(string text, LogType type)
        {
            tb_log.SelectionStart = tb_log.TextLength;
            tb_log.SelectionColor = type == LogType.ERROR ? Color.Red : Color.Black;
            tb_log.AppendText(text + Environment.NewLine);
        }

        /// <summary>
        /// The counts fall as the temperature rises. Between two entries the temperature is
        /// interpolated linearly; beyond the table the end values hold.
        /// </summary>
        public decimal CalcNTCTempLUT(UInt16[] lut, UInt16 raw)
        {
            if (raw >= lut[0])
                return NTC_LUT_START;
            for (int i = 1; i < lut.Length; i++)
            {
                if (raw >= lut[i])
                    return NTC_LUT_START + NTC_LUT_STEP * (i - (decimal)(raw - lut[i]) / (lut[i - 1] - lut[i]));
            }
            return NTC_LUT_START + NTC_LUT_STEP * (lut.Length - 1);
        }

        private void ListUSBDevices()
        {
            cb_usb_devices.Items.Clear();
            cb_usb_devices.Items.AddRange(XMCDevice.ScanDevices());
            if (cb_usb_devices.Items.Count > 0)
                cb_usb_devices.SelectedIndex = 0;
        }

        /// <summary>
        /// data[0] is the command; a STATUSMSG carries ASCII text up to the 0x08 end sign.
        /// </summary>
        private void DataReceived(byte[] data)
        {
            switch ((USBIF.USBCMD)data[0])
            {
                case USBIF.USBCMD.STATUSMSG:
                    int end = Array.IndexOf(data, (byte)0x08);
                    Log(Encoding.ASCII.GetString(data, 1, (end < 0 ? data.Length : end) - 1), LogType.STANDARD);
                    break;
                case USBIF.USBCMD.USB_CONNECT:
                    Log("XMC Board Connected - Version " + string.Join(".", data.Skip(1)), LogType.STANDARD);
                    break;
                case USBIF.USBCMD.EFUSE_GATEWAY when data[1] == (byte)USBIF.USBCMD.EFUSE_RECORDER_GETSTATUS:
                    Recorder.ShowTriggerStatus(data[2]);
                    break;
                case USBIF.USBCMD.EFUSE_RECORDER_GETDATA:
                    Recorder.ShowData(data);
                    break;
                default:
                    Log(BitConverter.ToString(data), LogType.STANDARD);
                    break;
            }
        }

        private void TimerConnectionState_Tick(object sender, EventArgs e)
        {
            bool connected = XMCDevice.BluetoothMode ? XMCDevice.BluetoothDevice.IsConnected() : XMCDevice.IsConnected();
            lbl_connection_state.Text = connected ? "Connected" : "Not connected";
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            XMCDevice.Close();
            XMCDevice.BluetoothDevice.Close();
        }

        #region Connection

        private void btn_usb_connect_Click(object sender, EventArgs e)
        {
            XMCDevice.BluetoothMode = false;
            XMCDevice.DeviceNumber = (byte)cb_usb_devices.SelectedIndex;
            XMCDevice.Connect();
        }

        private void btn_usb_disconnect_Click(object sender, EventArgs e)
        {
            XMCDevice.Disconnect();
        }

        private void btn_com_connect_Click(object sender, EventArgs e)
        {
            XMCDevice.BluetoothMode = true;
            XMCDevice.BluetoothDevice.Port = cb_com_ports.Text;
            XMCDevice.BluetoothDevice.Connect();
        }

        private void btn_com_close_Click(object sender, EventArgs e)
        {
            XMCDevice.BluetoothDevice.Close();
        }

        #endregion

        #region Commands

        private void btn_show_recorder_Click(object sender, EventArgs e)
        {
            Recorder.Show();
        }

        #endregion
    }
}
