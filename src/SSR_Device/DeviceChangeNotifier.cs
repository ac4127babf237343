using System.Windows.Forms;

namespace SSR_Device
{
    /// <summary>
    /// A hidden top-level window that raises DeviceNotify for every WM_DEVICECHANGE broadcast,
    /// which Windows sends when a USB device is plugged in or removed.
    /// </summary>
    class DeviceChangeNotifier : Form
    {
        public delegate void DeviceNotifyDelegate(Message msg);
        public static event DeviceNotifyDelegate DeviceNotify;

        private const int WM_DEVICECHANGE = 0x0219;
        private static DeviceChangeNotifier mInstance;

        /// <summary>
        /// Must run on the UI thread, whose message loop then serves the window.
        /// </summary>
        public static void Start()
        {
            mInstance = new DeviceChangeNotifier();
            mInstance.CreateHandle();
        }

        public static void Stop()
        {
            mInstance.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE && DeviceNotify != null)
                DeviceNotify(m);
            base.WndProc(ref m);
        }
    }
}
