/*
 * Runs the device's sample recorder from a form. The buttons send trigger and readout commands
 * built from the prescaler and the two channel selections, and a timer polls the recorder's status
 * after a trigger start. Replies come back through the public ShowTriggerStatus and ShowData,
 * which receive the status byte and the raw frame. When the status reads finished, the form stops
 * polling and asks for the readout itself. ShowData turns a 512-sample ring buffer into one of two
 * chart series, scaling each raw value by the factor for the selected channel.
 */
using System;
using System.Windows.Forms;
using System.Threading;



namespace SSR_Device
{
    public partial class RecorderWindow : Form
    {
        private USBIF XMCDevice;
        private Main MainWindow;
        /// <summary>
        /// Holds one factor per entry of the channel combo boxes, 14 in all, indexed by
        /// SelectedIndex; adding a channel item needs a matching factor here.
        /// </summary>
        public double[] RecorderScaling = { 1.220703125E-3, 1.220703125E-3, 9.359E-3, 123.291015625E-3, 9.359E-3, 109.880224609375E-3, 1, 1, 1.220703125E-3, 1.220703125E-3, 1.220703125E-3, 1.220703125E-3, 1.220703125E-3, 1 };
        /// <summary>
        /// Indexed directly by the status byte, so its five entries line up with RecorderStatus
        /// values 0 to 4.
        /// </summary>
        string[] TriggerStatus = { "Waiting...", "Recording...", "Finished!", "Ready...", "Recording..." };

        public enum RecorderStatus
        {
            RECORDER_WAITING = 0,
            RECORDER_RUNNING,
            RECORDER_FINISH,
            RECORDER_PREREC,
            RECORDER_DATA_AFTER_TRIGGER,
        };

        /// <summary>
        /// The interface handle carries every command; the main form supplies the NTC lookup used
        /// in ShowData.
        /// </summary>
        public RecorderWindow(USBIF ifhandle, Main mainaccess) : base ()
        {
            XMCDevice = ifhandle;
            MainWindow = mainaccess;
            InitializeComponent();
        }

        private void btn_recorder_trigger_Click(object sender, EventArgs e)
        {
            // The last argument picks the trigger mode; this button passes 1, while triggerStart
            // passes 3 and the software trigger passes 4.
            XMCDevice.eFuse_eFuseRecorderTrigger((byte)num_recorder_prescaler.Value, (byte)cb_ch_sel1.SelectedIndex,(byte)cb_ch_sel2.SelectedIndex, 1);
        }

        private void btn_recorder_readout_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_eFuseRecorderReadout();
        }

        /// <summary>
        /// Expects a frame of at least 1028 bytes: byte 1 selects the series, bytes 2 to 1025 hold
        /// 512 little-endian UInt16 samples, and bytes 1026 and 1027 give the ring position of the
        /// oldest sample.
        /// </summary>
        public void ShowData(byte[] rawdata)
        {
            byte StatusCode = rawdata[1];
            ushort ValuePosition = BitConverter.ToUInt16(rawdata, 1026);

            // Status 0 fills series 0 using CH1's selection, and any other value fills series 1
            // using CH2's, so each readout replaces exactly one trace.
            if(StatusCode == 0)
            {
                RecorderChart.Series[0].Points.Clear();

                // Starting at ValuePosition and wrapping once puts the samples in time order, e.g.
                // position 500 reads slots 500 to 511 and then 0 to 499; a single subtraction
                // stays inside 0 to 511 only when the position is below 512.
                for (int i = 0; i < 512; i++)
                {
                    int DataPosition = ValuePosition + i;
                    if (DataPosition >= 512)
                        DataPosition -= 512;

                    // Slot n sits at byte 2n + 2 because of the two header bytes, e.g. slot 8 is
                    // read from byte 18. The factor comes from the selection at display time, not
                    // at trigger time.
                    double ValueReceived = BitConverter.ToUInt16(rawdata, DataPosition * sizeof(UInt16) + 2) * RecorderScaling[cb_ch_sel1.SelectedIndex];

                    //Version A) Calculate NTC Temperature
                    if (cb_ch_sel1.SelectedIndex == 6 || cb_ch_sel1.SelectedIndex == 7)
                        ValueReceived = (double)MainWindow.CalcNTCTempLUT(MainWindow.NTC_Board_LUT, (UInt16)ValueReceived); // Calculate Temperature:
                    //Version B) Calculate NTC Temperature:
                    else if (cb_ch_sel1.SelectedIndex == 10 || cb_ch_sel1.SelectedIndex == 11 || cb_ch_sel1.SelectedIndex == 12)
                        ValueReceived = ((-147.59) * ValueReceived + 421.21);

                    RecorderChart.Series[0].Points.AddY(ValueReceived);
                }
            }
            else
            {
                // Mirrors the branch above for the second series and CH2's selection.
                RecorderChart.Series[1].Points.Clear();

                for (int i = 0; i < 512; i++)
                {
                    int DataPosition = ValuePosition + i;
                    if (DataPosition >= 512)
                        DataPosition -= 512;

                    double ValueReceived = BitConverter.ToUInt16(rawdata, DataPosition * sizeof(UInt16) + 2) * RecorderScaling[cb_ch_sel2.SelectedIndex];

                    //Version A) Calculate NTC Temperature
                    if (cb_ch_sel2.SelectedIndex == 6 || cb_ch_sel2.SelectedIndex == 7)
                        ValueReceived = (double)MainWindow.CalcNTCTempLUT(MainWindow.NTC_Board_LUT, (UInt16)ValueReceived); // Calculate Temperature:
                    //Version B) Calculate NTC Temperature:
                    else if (cb_ch_sel2.SelectedIndex == 10 || cb_ch_sel2.SelectedIndex == 11 || cb_ch_sel2.SelectedIndex == 12)
                        ValueReceived = ((- 147.59) * ValueReceived + 421.21);

                    RecorderChart.Series[1].Points.AddY(ValueReceived);
                }
            }
        }

        /// <summary>
        /// Cancelling the close and hiding instead keeps the form and its chart alive, so later
        /// ShowData and ShowTriggerStatus calls still have a window to draw on.
        /// </summary>
        private void RecorderWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Turns on cursor selection and zoom on both axes, so the 512 points can be inspected with
        /// a mouse drag.
        /// </summary>
        private void RecorderWindow_Load(object sender, EventArgs e)
        {
            RecorderChart.ChartAreas[0].CursorX.IsUserEnabled = true;
            RecorderChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            RecorderChart.ChartAreas[0].CursorX.Interval = 0;
            RecorderChart.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            RecorderChart.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = true;
            RecorderChart.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
            RecorderChart.ChartAreas[0].AxisX.ScaleView.SmallScrollMinSize = 0;

            // set Cursor Y
            RecorderChart.ChartAreas[0].CursorY.IsUserEnabled = true;
            RecorderChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
            RecorderChart.ChartAreas[0].CursorY.Interval = 0;
            RecorderChart.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            RecorderChart.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = true;
            RecorderChart.ChartAreas[0].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
            RecorderChart.ChartAreas[0].AxisY.ScaleView.SmallScrollMinSize = 0;

            // Setting index 0 raises SelectedIndexChanged, which fills in the legend text, and
            // gives ShowData a valid index into RecorderScaling.
            cb_ch_sel1.SelectedIndex = 0;
            cb_ch_sel2.SelectedIndex = 0;
        }

        private void num_recorder_prescaler_ValueChanged(object sender, EventArgs e)
        {
            // 102.4 ms per prescaler step (512 samples of 0.2 ms); the 1 to 255 range gives
            // 102.4 to 26112 ms and fits the byte casts.
            tb_rec_time.Text = (102.4m * num_recorder_prescaler.Value).ToString("0.#") + " ms";
        }

        private void cb_ch_sel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            RecorderChart.Series[0].LegendText = cb_ch_sel1.SelectedItem.ToString();
        }

        private void cb_ch_sel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            RecorderChart.Series[1].LegendText = cb_ch_sel2.SelectedItem.ToString();
        }

        /// <summary>
        /// Only this trigger mode starts status polling; the other trigger buttons leave the timer
        /// as it is.
        /// </summary>
        private void btn_recorder_triggerStart_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_eFuseRecorderTrigger((byte)num_recorder_prescaler.Value, (byte)cb_ch_sel1.SelectedIndex, (byte)cb_ch_sel2.SelectedIndex, 3);
            TimerGetStatus.Enabled = true;
        }

        private void btn_recorder_SWtrigger_Click(object sender, EventArgs e)
        {
            XMCDevice.eFuse_eFuseRecorderTrigger((byte)num_recorder_prescaler.Value, (byte)cb_ch_sel1.SelectedIndex, (byte)cb_ch_sel2.SelectedIndex, 4);
        }

        /// <summary>
        /// The designer sets no interval, so the timer ticks at the WinForms default of 100 ms.
        /// Each tick only sends the request; the answer arrives through ShowTriggerStatus.
        /// </summary>
        private void TimerGetStatus_Tick(object sender, EventArgs e)
        {
            XMCDevice.eFuse_eFuseRecorderGetStatus();
        }

        /// <summary>
        /// Runs on the UI thread. Only RECORDER_FINISH stops the polling and starts a readout; the
        /// other states only update the label.
        /// </summary>
        public void ShowTriggerStatus(byte status)
        {
            lbl_triggerstatus.Text = TriggerStatus[status];

            //finished
            if(status == (byte)RecorderStatus.RECORDER_FINISH)
            {
                TimerGetStatus.Enabled = false;
                // Blocks the UI thread for 50 ms before the readout request goes out.
                Thread.Sleep(50);
                XMCDevice.eFuse_eFuseRecorderReadout();
            }
        }

        /// <summary>
        /// Sends the combo's index, 0 to 5, as the trigger source byte, so the item order has to
        /// match the device's numbering.
        /// </summary>
        private void cb_trigger_select_SelectedIndexChanged(object sender, EventArgs e)
        {
            XMCDevice.eFuse_eFuseRecorderTriggerConfig((byte)cb_trigger_select.SelectedIndex);
        }
    }
}
