/*
 * Turns button clicks into board commands and board replies into log lines or recorder updates.
 * Every command goes through the one USBIF object XMCDevice, and its BluetoothMode flag picks USB
 * or the BluetoothDevice serial link. The connect buttons set that flag, and the connection-state
 * timer also reads it. The constructor assigns both delegates before building USBIF around this
 * window, then builds the RecorderWindow around both. Replies reach DataReceived, which sorts them
 * by their first byte. Closing the window closes both links whichever one is active.
 */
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
        /// <summary>
        /// Log draws ERROR entries in red and STANDARD entries in black.
        /// </summary>
        public enum LogType { STANDARD, ERROR }

        /// <summary>
        /// The constructor points this at DataReceived, so whoever invokes it gets the same
        /// dispatch as a reply from either link.
        /// </summary>
        public Action<byte[]> DataReceivedDelegate;
        /// <summary>
        /// The constructor points this at ListUSBDevices, so invoking it rescans the boards and
        /// rebuilds the USB list.
        /// </summary>
        public MethodInvoker USBDeviceChangedDelegate;

        /// <summary>
        /// 12-bit counts (5 V full scale) of a 10 kOhm NTC (B = 3435 K) under a 10 kOhm pull-up
        /// to the reference, every 5 °C from -40 °C to 150 °C; 25 °C gives half scale.
        /// </summary>
        public UInt16[] NTC_Board_LUT = { 3937, 3883, 3814, 3730, 3628, 3508, 3368, 3211, 3038, 2851, 2654, 2452, 2249, 2048, 1854, 1670, 1497, 1337, 1191, 1059, 941, 835, 741, 657, 584, 519, 462, 412, 368, 329, 295, 265, 238, 215, 194, 176, 159, 145, 132 };
        /// <summary>
        /// Entry i of NTC_Board_LUT stands for NTC_LUT_START + NTC_LUT_STEP * i degrees, so its 39
        /// entries span -40 + 5 * 38 = 150 °C. Index 13 (2048) is 25 °C.
        /// </summary>
        private const int NTC_LUT_START = -40;
        private const int NTC_LUT_STEP = 5;

        /// <summary>
        /// Owns both links: the USB connection itself and the serial one as BluetoothDevice.
        /// </summary>
        private USBIF XMCDevice;
        /// <summary>
        /// Created once, then shown on demand. DataReceived passes recorder replies to this same
        /// instance.
        /// </summary>
        private RecorderWindow Recorder;

        public Main()
        {
            InitializeComponent();
            DataReceivedDelegate = DataReceived;
            USBDeviceChangedDelegate = ListUSBDevices;
            XMCDevice = new USBIF(this);
            Recorder = new RecorderWindow(XMCDevice, this);
            // The USB list is also rebuilt later through USBDeviceChangedDelegate. The serial
            // ports are read just once, here.
            ListUSBDevices();
            cb_com_ports.Items.AddRange(XMCDevice.BluetoothDevice.ScanPorts());
            // Preselects the first port so that Connect works without the user picking one.
            if (cb_com_ports.Items.Count > 0)
                cb_com_ports.SelectedIndex = 0;
        }

        public void Log(string text, LogType type)
        {
            // Moving the selection to the end first makes SelectionColor apply only to the text
            // appended next, so earlier entries keep their colours.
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
            // lut must not be empty, since lut[0] is read first. Counts at or above the coldest
            // entry are clamped to -40.
            if (raw >= lut[0])
                return NTC_LUT_START;
            // Scans towards hotter entries for the first one not above raw; raw then lies between
            // lut[i-1] and lut[i]. Neighbouring entries must differ, because their difference is
            // the divisor.
            for (int i = 1; i < lut.Length; i++)
            {
                // Steps back from index i by the fraction of the way from lut[i] up to lut[i-1].
                // For raw 1951: i = 14 (1854), (1951 - 1854) / (2048 - 1854) = 0.5, so -40 + 5 *
                // 13.5 = 27.5.
                if (raw >= lut[i])
                    return NTC_LUT_START + NTC_LUT_STEP * (i - (decimal)(raw - lut[i]) / (lut[i - 1] - lut[i]));
            }
            // Reached only when raw is below the last entry, so the result is clamped to 150.
            return NTC_LUT_START + NTC_LUT_STEP * (lut.Length - 1);
        }

        private void ListUSBDevices()
        {
            // Clearing first makes a rescan replace the list instead of adding to it. With no
            // boards the selection stays at -1.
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
            // data[0] is read without a length check, so an empty frame throws here.
            switch ((USBIF.USBCMD)data[0])
            {
                case USBIF.USBCMD.STATUSMSG:
                    // Takes the text from byte 1 up to, but not including, the first 0x08. Without
                    // an end sign it runs to the end of the frame. For example, command, 'h', 'i',
                    // 0x08 gives end 3 and length 2, so "hi".
                    int end = Array.IndexOf(data, (byte)0x08);
                    Log(Encoding.ASCII.GetString(data, 1, (end < 0 ? data.Length : end) - 1), LogType.STANDARD);
                    break;
                case USBIF.USBCMD.USB_CONNECT:
                    // Each byte after the command becomes one decimal field. Bytes 1, 0, 2, 0, 0,
                    // 7 log as "Version 1.0.2.0.0.7".
                    Log("XMC Board Connected - Version " + string.Join(".", data.Skip(1)), LogType.STANDARD);
                    break;
                // A gateway reply goes to the recorder only when its sub-command in data[1] is the
                // recorder status. The status itself is data[2], and any other gateway reply falls
                // to the hex dump below.
                case USBIF.USBCMD.EFUSE_GATEWAY when data[1] == (byte)USBIF.USBCMD.EFUSE_RECORDER_GETSTATUS:
                    Recorder.ShowTriggerStatus(data[2]);
                    break;
                case USBIF.USBCMD.EFUSE_RECORDER_GETDATA:
                    // The whole frame, command byte included, goes to the recorder.
                    Recorder.ShowData(data);
                    break;
                default:
                    // BitConverter writes bytes as dash-separated hex, for example "23-36-00".
                    Log(BitConverter.ToString(data), LogType.STANDARD);
                    break;
            }
        }

        private void TimerConnectionState_Tick(object sender, EventArgs e)
        {
            // Polls only the link that BluetoothMode selects, so the label ignores the other link.
            bool connected = XMCDevice.BluetoothMode ? XMCDevice.BluetoothDevice.IsConnected() : XMCDevice.IsConnected();
            lbl_connection_state.Text = connected ? "Connected" : "Not connected";
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both links are closed on exit whichever one was in use.
            XMCDevice.Close();
            XMCDevice.BluetoothDevice.Close();
        }

        #region Connection

        private void btn_usb_connect_Click(object sender, EventArgs e)
        {
            // The flag is cleared before connecting so that later commands and the state timer
            // follow USB.
            XMCDevice.BluetoothMode = false;
            // An empty list leaves SelectedIndex at -1, which the unchecked cast turns into device
            // number 255.
            XMCDevice.DeviceNumber = (byte)cb_usb_devices.SelectedIndex;
            XMCDevice.Connect();
        }

        private void btn_usb_disconnect_Click(object sender, EventArgs e)
        {
            // Disconnecting leaves BluetoothMode unchanged.
            XMCDevice.Disconnect();
        }

        private void btn_com_connect_Click(object sender, EventArgs e)
        {
            XMCDevice.BluetoothMode = true;
            // Reads the box's Text, not its selection, so a typed port name that is missing from
            // the list is tried as well.
            XMCDevice.BluetoothDevice.Port = cb_com_ports.Text;
            XMCDevice.BluetoothDevice.Connect();
        }

        private void btn_com_close_Click(object sender, EventArgs e)
        {
            // BluetoothMode stays set after closing, so the state label keeps reporting the closed
            // serial link.
            XMCDevice.BluetoothDevice.Close();
        }

        #endregion

        #region Commands

        private void btn_show_recorder_Click(object sender, EventArgs e)
        {
            Recorder.Show();
        }

        private void btn_toggle_led_Click(object sender, EventArgs e)
        {
            XMCDevice.ToggleLED();
        }

        private void btn_send_string_Click(object sender, EventArgs e)
        {
            XMCDevice.SendData(tb_send_string.Text);
        }

        private void btn_ssr_on_Click(object sender, EventArgs e)
        {
            XMCDevice.SSR_ON();
        }

        private void btn_ssr_off_Click(object sender, EventArgs e)
        {
            XMCDevice.SSR_OFF();
        }

        private void btn_ssr_reset_errors_Click(object sender, EventArgs e)
        {
            XMCDevice.SSR_ResetErrors();
        }

        private void btn_efuse_on_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ON();
        }

        private void btn_efuse_off_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_OFF();
        }

        private void btn_efuse_off_clear_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_OFFandCLR();
        }

        private void btn_efuse_reset_errors_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ResetErrors();
        }

        private void btn_periodic_switching_Click(object sender, EventArgs e)
        {
            // The checkbox becomes 1 or 0. Casting a decimal Value to byte or UInt16 throws
            // OverflowException outside that type's range, so the NumericUpDown limits must stay
            // within it; any fraction is truncated.
            XMCDevice.SSR_PeriodicSwitching((byte)(cb_periodic_enable.Checked ? 1 : 0), (byte)num_periodic_count.Value, (UInt16)num_periodic_ontime.Value, (UInt16)num_periodic_offtime.Value);
        }

        private void btn_update_settings_Click(object sender, EventArgs e)
        {
            // The four switches are passed in the order the method takes them.
            XMCDevice.SSR_UpdateSettings(cb_zc_switch.Checked, cb_zv_switch.Checked, cb_fwd_cut.Checked, cb_rev_cut.Checked);
        }

        private void btn_save_config_Click(object sender, EventArgs e)
        {
            XMCDevice.SSR_SaveConfigToEEPROM();
        }

        private void btn_ocd_duty_Click(object sender, EventArgs e)
        {
            XMCDevice.SSR_OCD_threshold((UInt16)num_ocd_duty.Value);
        }

        private void btn_desat_thr_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_DESAT_threshold((UInt16)num_desat_thr.Value);
        }

        private void btn_ocd_thr_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ocd_threshold((UInt16)num_ocd_thr.Value);
        }

        private void btn_soh_thr_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_soh_threshold((UInt16)num_soh_thr.Value);
        }

        private void btn_overtemp_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ConfigOverTemp((UInt16)num_otw.Value, (UInt16)num_ots.Value);
        }

        private void btn_gdu_supply_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ConfigGDUSupply((byte)num_gdu_supply.Value);
        }

        private void btn_desat_comp_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ConfigDESATComp((byte)num_desat_comp.Value);
        }

        private void btn_short_pulse_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_ShortPulse((UInt16)num_short_pulse.Value);
        }

        private void btn_single_pulse_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_SinglePulse((UInt16)num_single_pulse.Value);
        }

        private void btn_fire_short_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_FireShort();
        }

        private void btn_fire_pattern_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_FirePattern();
        }

        private void btn_test_desat_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_TestDESAT();
        }

        private void btn_test_ocd_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_TestOCD();
        }

        private void btn_gate_leakage_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_GateLeakageTest();
        }

        private void btn_soh_test_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_SwitchSOHTest();
        }

        private void btn_send_spi_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_SendSPI();
        }

        private void btn_readout_start_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_StartPeriodicReadout();
        }

        private void btn_readout_stop_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_StopPeriodicReadout();
        }

        #endregion
    }
}
