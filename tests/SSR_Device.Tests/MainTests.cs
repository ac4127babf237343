using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace SSR_Device.Tests
{
    /// <summary>
    /// Runs the main window on its own UI thread, as Program does, against the board stand-in
    /// that stubs/start.sh starts.
    /// </summary>
    public class Window : IDisposable
    {
        /// <summary>
        /// The test expects this port in the scanned list and connects to it by default.
        /// </summary>
        public const string SerialPort = "/dev/ttyUSB42";
        /// <summary>
        /// Read once here. The device-change test rewrites the variable and restores this value
        /// afterwards.
        /// </summary>
        public readonly string Boards = Environment.GetEnvironmentVariable("WINUSB_BOARDS");
        public Main Main;
        /// <summary>
        /// Offset into the log text just past the last matched text.
        /// </summary>
        private int logMark;

        public Window()
        {
            // Set from Shown on the UI thread. Waiting for it guarantees that Main is assigned and
            // has a handle before the first Invoke.
            var shown = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                Main = new Main();
                Main.Shown += (s, e) => shown.Set();
                Application.Run(Main);
            });
            // Windows Forms expects its UI thread to be STA.
            ui.SetApartmentState(ApartmentState.STA);
            // A background thread keeps the running message loop from holding the test process
            // open.
            ui.IsBackground = true;
            ui.Start();
            shown.WaitOne();
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the UI thread and returns its result as
        /// object, hence the cast.
        /// </summary>
        public T Do<T>(Func<T> function) => (T)Main.Invoke(function);

        public void Do(Action action) => Main.Invoke(action);

        /// <summary>
        /// Searches nested controls too and takes the first match. An unknown name throws on the
        /// [0], and a null form searches Main.
        /// </summary>
        public T Find<T>(string name, Form form = null) where T : Control => (T)(form ?? Main).Controls.Find(name, true)[0];

        public void Click(string name, Form form = null) => Do(() => Find<Button>(name, form).PerformClick());

        public string Log => Do(() => Find<RichTextBox>("tb_log").Text);

        /// <summary>
        /// Waits for text that the log gained since the last wait.
        /// </summary>
        public void WaitForLog(string text, int milliseconds = 5000)
        {
            // Polls every 50 ms, looking only after logMark. After the timeout the assert fails
            // and shows the unseen text.
            for (int waited = 0; !Log.Substring(logMark).Contains(text); waited += 50)
            {
                Assert.True(waited < milliseconds, "not logged: " + text + "\n" + Log.Substring(logMark));
                Thread.Sleep(50);
            }
            // Moves the mark past this match, so waiting twice for the same text needs two
            // occurrences. With the mark at 0 and log "abcXYZ", waiting for "XYZ" sets it to 6.
            logMark = Log.IndexOf(text, logMark) + text.Length;
        }

        public void ConnectUSB(int index = 0)
        {
            // Index -1 selects nothing and is used to connect with an empty list.
            Do(() => Find<ComboBox>("cb_usb_devices").SelectedIndex = index);
            Click("btn_usb_connect");
        }

        public void DisconnectUSB()
        {
            Click("btn_usb_disconnect");
            // Waiting for the log line ensures the link is down before the next step.
            WaitForLog("XMC Board Disconnected");
        }

        public void ConnectSerial(string port = SerialPort)
        {
            // Sets Text, so ports missing from the list, such as /dev/ttyUSB99, can be tried.
            Do(() => Find<ComboBox>("cb_com_ports").Text = port);
            Click("btn_com_connect");
        }

        /// <summary>
        /// Closing on the UI thread ends Application.Run, and Main_FormClosing closes both links.
        /// </summary>
        public void Dispose() => Do(() => Main.Close());
    }

    /// <summary>
    /// Tests in one collection share this fixture and are not run in parallel.
    /// </summary>
    [CollectionDefinition("Window")]
    public class WindowCollection : ICollectionFixture<Window> { }

    [Collection("Window")]
    public class MainTests
    {
        private readonly Window window;

        public MainTests(Window window)
        {
            this.window = window;
        }

        [Fact]
        public void Start_ListsBoardsAndSerialPorts()
        {
            // One board is expected, labelled "1 - XMC Board at " followed by its address from
            // WINUSB_BOARDS.
            Assert.Equal(new object[] { "1 - XMC Board at " + window.Boards }, window.Do(() => window.Find<ComboBox>("cb_usb_devices").Items.Cast<object>().ToArray()));
            Assert.Contains(Window.SerialPort, window.Do(() => window.Find<ComboBox>("cb_com_ports").Items.Cast<string>().ToArray()));
        }

        [Fact]
        public void USB_ConnectLogsVersion_DisconnectLogsIt()
        {
            // Only log text written after this point is checked for failures.
            int logged = window.Log.Length;
            window.ConnectUSB();
            window.WaitForLog("XMC Board Connected - Version 1.0.2.0.0.7");
            // Gives a late communication failure time to appear before checking that none did.
            Thread.Sleep(600);
            Assert.DoesNotContain("Communication failure", window.Log.Substring(logged));
            Assert.Equal("Connected", window.Do(() => window.Find<Label>("lbl_connection_state").Text));
            window.DisconnectUSB();
        }

        [Fact]
        public void USB_DeviceChangeRefreshesList_SilentOrMissingBoardLogsError()
        {
            // Port 0 picks a free port. Nothing is ever accepted or sent, so this address acts as
            // a board that connects but never answers.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Action<string> deviceChange = boards =>
            {
                Environment.SetEnvironmentVariable("WINUSB_BOARDS", boards);
                // Reaches the non-public DeviceChangeNotifier by reflection and feeds its WndProc
                // message 0x0219 on the UI thread. The test expects this to rebuild the USB list
                // from WINUSB_BOARDS.
                Type notifier = typeof(Main).Assembly.GetType("SSR_Device.DeviceChangeNotifier");
                var instance = (Form)notifier.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                window.Do(() => notifier.GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(instance, new object[] { Message.Create(instance.Handle, 0x0219, IntPtr.Zero, IntPtr.Zero) }));
            };
            try
            {
                // Two addresses separated by ';' must give two list entries.
                deviceChange(window.Boards + ";" + silent.LocalEndpoint);
                Assert.Equal(2, window.Do(() => window.Find<ComboBox>("cb_usb_devices").Items.Count));
                window.ConnectUSB(1);
                window.WaitForLog("ERROR: Communication failure to XMC Board - reconnect USB");
                window.DisconnectUSB();

                deviceChange("");
                // After an empty rescan nothing can be selected, so connecting fails.
                window.ConnectUSB(-1);
                window.WaitForLog("ERROR: Cannot connect to USB Device");
            }
            finally
            {
                // Restores the single board even after a failure, so later tests see the original
                // list.
                deviceChange(window.Boards);
                silent.Stop();
            }
            Assert.Equal(1, window.Do(() => window.Find<ComboBox>("cb_usb_devices").Items.Count));
        }

        [Fact]
        public void Serial_ConnectLogsVersion_UnopenablePortLogsError()
        {
            window.ConnectSerial();
            window.WaitForLog("XMC Board Connected - Version 1.0.2.0.0.7");
            window.Click("btn_com_close");
            window.ConnectSerial("/dev/ttyUSB99");
            window.WaitForLog("ERROR: Connection to COM Port failed");
        }

        [Fact]
        public void Serial_DebugMessageOver100BytesIsLoggedAndReceivingGoesOn()
        {
            string board = Path.Combine(Path.GetTempPath(), "ssr-board"), port = Path.Combine(Path.GetTempPath(), "ssr-port");
            File.Delete(board);
            File.Delete(port);
            // socat joins two raw pseudo-terminals. Bytes written to the board end come out of the
            // port end, which the window opens.
            var link = Process.Start("socat", $"pty,raw,echo=0,link={board} pty,raw,echo=0,link={port}");
            try
            {
                Assert.True(SpinWait.SpinUntil(() => File.Exists(board) && File.Exists(port), 3000));
                window.ConnectSerial(port);
                string message = new string('A', 150);
                using (var stream = new FileStream(board, FileMode.Open, FileAccess.Write))
                {
                    // Two frames, each a 0x01 command byte, text and the 0x08 end sign. The first
                    // carries 150 bytes of text.
                    byte[] frames = Encoding.ASCII.GetBytes("\x01" + message + "\b\x01next message\b");
                    stream.Write(frames, 0, frames.Length);
                }
                // The trailing newline that Log appends proves the whole message arrived as one
                // entry.
                window.WaitForLog(message + "\n");
                window.WaitForLog("next message\n");
            }
            finally
            {
                window.Click("btn_com_close");
                // Killing socat removes both links.
                link.Kill();
            }
        }

        [Fact]
        public void Commands_GoOutOverTheActiveLink()
        {
            window.ConnectUSB();
            window.Do(() =>
            {
                window.Find<CheckBox>("cb_periodic_enable").Checked = true;
                window.Find<NumericUpDown>("num_periodic_count").Value = 3;
                window.Find<NumericUpDown>("num_periodic_ontime").Value = 1000;
                window.Find<NumericUpDown>("num_periodic_offtime").Value = 2000;
                window.Find<CheckBox>("cb_zc_switch").Checked = true;
                window.Find<CheckBox>("cb_fwd_cut").Checked = true;
                window.Find<NumericUpDown>("num_short_pulse").Value = 100;
                window.Find<TextBox>("tb_send_string").Text = new string('A', 40);
            });
            // The string's echo is a debug message of over 100 bytes, and the replies after it
            // still come.
            foreach (string button in new[] { "btn_send_string", "btn_ssr_on", "btn_efuse_off_clear", "btn_periodic_switching", "btn_update_settings", "btn_short_pulse", "btn_toggle_led" })
                window.Click(button);
            // Each expected line is a reply in hex. For periodic switching, after the command byte
            // come enable 1, count 3, then 1000 as 03-E8 and 2000 as 07-D0, high byte first.
            foreach (string echo in new[] { string.Join("-", Enumerable.Repeat("41", 40)), "24", "23-36-00", "27-01-03-03-E8-07-D0", "28-05", "23-29-00-64", "03" })
                window.WaitForLog("Received: " + echo + "\n");
            window.DisconnectUSB();

            window.ConnectSerial();
            window.Click("btn_send_string");
            // Over the serial link the string is refused with an error instead of being sent.
            window.WaitForLog("ERROR: Sending String in Bluetooth mode not implemented");
            window.Click("btn_efuse_on");
            // Over serial the reply arrives as a fixed 16-byte frame, its tail zero.
            window.WaitForLog("Received: 23-24-00-00-00-00-00-00-00-00-00-00-00-00-00-00");
            window.Click("btn_com_close");
        }

        [Fact]
        public void Readout_LogsAdcFramesUntilStopped()
        {
            window.ConnectUSB();
            window.Click("btn_readout_start");
            // The second hex field counts readout frames, so seeing 01 and then 02 shows the
            // readout is running.
            window.WaitForLog("31-00-01-");
            window.WaitForLog("31-00-02-");
            window.Click("btn_readout_stop");
            // Leaves time for frames sent after the stop to show up. Frame 04 must never appear.
            Thread.Sleep(1200);
            Assert.DoesNotContain("31-00-04-", window.Log);
            window.DisconnectUSB();
        }

        [Fact]
        public void Log_ShowsErrorsApartFromStandardEntries()
        {
            Color[] colors = window.Do(() =>
            {
                window.Main.Log("standard entry", Main.LogType.STANDARD);
                window.Main.Log("error entry", Main.LogType.ERROR);
                var log = window.Find<RichTextBox>("tb_log");
                return new[] { "standard entry", "error entry" }.Select(text =>
                {
                    // Selects each entry's last occurrence so that SelectionColor reports the
                    // colour it was written in.
                    log.Select(log.Text.LastIndexOf(text), text.Length);
                    return log.SelectionColor;
                }).ToArray();
            });
            Assert.NotEqual(colors[0], colors[1]);
        }

        [Fact]
        public void Recorder_ArmsTriggersAndPlotsBothChannels()
        {
            window.Click("btn_show_recorder");
            var recorder = window.Do(() => Application.OpenForms["RecorderWindow"]);
            Chart chart = window.Find<Chart>("RecorderChart", recorder);
            window.Do(() =>
            {
                window.Find<ComboBox>("cb_ch_sel2", recorder).SelectedIndex = 6;
                window.Find<NumericUpDown>("num_recorder_prescaler", recorder).Value = 10;
            });
            // The test expects channel index 6 with prescaler 10 to show a recording time of "1024
            // ms".
            Assert.Equal("1024 ms", window.Do(() => window.Find<TextBox>("tb_rec_time", recorder).Text));
            window.Do(() => window.Find<NumericUpDown>("num_recorder_prescaler", recorder).Value = 1);

            window.ConnectUSB();
            window.WaitForLog("XMC Board Connected");
            window.Click("btn_recorder_triggerStart", recorder);
            Func<string> status = () => window.Do(() => window.Find<Label>("lbl_triggerstatus", recorder).Text);
            // Arming must show "Ready...", and the software trigger must then show "Finished!".
            Assert.True(SpinWait.SpinUntil(() => status() == "Ready...", 3000));
            window.Click("btn_recorder_SWtrigger", recorder);
            Assert.True(SpinWait.SpinUntil(() => status() == "Finished!", 3000));
            // Both series must fill with 512 points.
            Assert.True(SpinWait.SpinUntil(() => window.Do(() => chart.Series[1].Points.Count) == 512, 3000));
            // The oldest sample, plotted first, is the stand-in's half-scale count: 2.5 V on
            // AMEAS_V_CAP, 25 degrees on the NTC channel.
            Assert.Equal(2.5, window.Do(() => chart.Series[0].Points[0]), 3);
            Assert.Equal(25, window.Do(() => chart.Series[1].Points[0]), 3);
            window.DisconnectUSB();

            window.ConnectSerial();
            // Only series 0 is cleared, so its count reaching 512 again proves the serial readout
            // refilled it.
            window.Do(() => chart.Series[0].Points.Clear());
            window.Click("btn_recorder_readout", recorder);
            Assert.True(SpinWait.SpinUntil(() => window.Do(() => chart.Series[0].Points.Count) == 512, 5000));
            Assert.Equal(2.5, window.Do(() => chart.Series[0].Points[0]), 3);
            window.Click("btn_com_close");

            window.Do(() => recorder.Close());
            // Closing must hide the recorder without disposing it, so it can be shown again.
            Assert.False(window.Do(() => recorder.Visible || recorder.IsDisposed));
        }

        [Fact]
        public void CalcNTCTempLUT_InterpolatesAndHoldsTheEnds()
        {
            Main main = window.Main;
            // 2048 hits entry 13 exactly and 1951 lies halfway to entry 14. 4095 and 0 lie beyond
            // both ends and must clamp to -40 and 150.
            Assert.Equal(25m, main.CalcNTCTempLUT(main.NTC_Board_LUT, 2048));
            Assert.Equal(27.5m, main.CalcNTCTempLUT(main.NTC_Board_LUT, 1951));
            Assert.Equal(-40m, main.CalcNTCTempLUT(main.NTC_Board_LUT, 4095));
            Assert.Equal(150m, main.CalcNTCTempLUT(main.NTC_Board_LUT, 0));
        }

        [Fact]
        public void MovingAverage_AveragesTheReadingsSoFarThenTheLastN()
        {
            // An empty average must read 0. Two values give their mean, (3 + 5) / 2 = 4. After six
            // values only the last four count: (1 + 2 + 7 + 9) / 4 = 4.75.
            var average = new MovingAverage(4);
            Assert.Equal(0m, average.Average);
            average.AddValue(3);
            average.AddValue(5);
            Assert.Equal(4m, average.Average);
            foreach (decimal value in new decimal[] { 1, 2, 7, 9 })
                average.AddValue(value);
            Assert.Equal(4.75m, average.Average);
        }
    }
}
