namespace SSR_Device
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.FlowLayoutPanel flp_commands;
        private System.Windows.Forms.RichTextBox tb_log;
        private System.Windows.Forms.GroupBox grp_usb;
        private System.Windows.Forms.FlowLayoutPanel flp_usb;
        private System.Windows.Forms.ComboBox cb_usb_devices;
        private System.Windows.Forms.Button btn_usb_connect;
        private System.Windows.Forms.Button btn_usb_disconnect;
        private System.Windows.Forms.GroupBox grp_bluetooth;
        private System.Windows.Forms.FlowLayoutPanel flp_bluetooth;
        private System.Windows.Forms.ComboBox cb_com_ports;
        private System.Windows.Forms.Button btn_com_connect;
        private System.Windows.Forms.Button btn_com_close;
        private System.Windows.Forms.GroupBox grp_general;
        private System.Windows.Forms.FlowLayoutPanel flp_general;
        private System.Windows.Forms.Label lbl_connection_state;
        private System.Windows.Forms.Button btn_show_recorder;
        private System.Windows.Forms.Timer TimerConnectionState;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flp_commands = new System.Windows.Forms.FlowLayoutPanel();
            this.tb_log = new System.Windows.Forms.RichTextBox();
            this.grp_usb = new System.Windows.Forms.GroupBox();
            this.flp_usb = new System.Windows.Forms.FlowLayoutPanel();
            this.cb_usb_devices = new System.Windows.Forms.ComboBox();
            this.btn_usb_connect = new System.Windows.Forms.Button();
            this.btn_usb_disconnect = new System.Windows.Forms.Button();
            this.grp_bluetooth = new System.Windows.Forms.GroupBox();
            this.flp_bluetooth = new System.Windows.Forms.FlowLayoutPanel();
            this.cb_com_ports = new System.Windows.Forms.ComboBox();
            this.btn_com_connect = new System.Windows.Forms.Button();
            this.btn_com_close = new System.Windows.Forms.Button();
            this.grp_general = new System.Windows.Forms.GroupBox();
            this.flp_general = new System.Windows.Forms.FlowLayoutPanel();
            this.lbl_connection_state = new System.Windows.Forms.Label();
            this.btn_show_recorder = new System.Windows.Forms.Button();
            this.TimerConnectionState = new System.Windows.Forms.Timer(this.components);

            this.SuspendLayout();
            this.flp_commands.AutoScroll = true;
            this.flp_commands.Controls.Add(this.grp_usb);
            this.flp_commands.Controls.Add(this.grp_bluetooth);
            this.flp_commands.Controls.Add(this.grp_general);
            this.flp_commands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_commands.Name = "flp_commands";
            this.grp_usb.Controls.Add(this.flp_usb);
            this.grp_usb.Name = "grp_usb";
            this.grp_usb.Size = new System.Drawing.Size(330, 90);
            this.grp_usb.Text = "USB";
            this.flp_usb.Controls.Add(this.cb_usb_devices);
            this.flp_usb.Controls.Add(this.btn_usb_connect);
            this.flp_usb.Controls.Add(this.btn_usb_disconnect);
            this.flp_usb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_usb.Name = "flp_usb";
            this.cb_usb_devices.Name = "cb_usb_devices";
            this.cb_usb_devices.Size = new System.Drawing.Size(200, 21);
            this.btn_usb_connect.AutoSize = true;
            this.btn_usb_connect.Name = "btn_usb_connect";
            this.btn_usb_connect.Text = "Connect";
            this.btn_usb_connect.Click += new System.EventHandler(this.btn_usb_connect_Click);
            this.btn_usb_disconnect.AutoSize = true;
            this.btn_usb_disconnect.Name = "btn_usb_disconnect";
            this.btn_usb_disconnect.Text = "Disconnect";
            this.btn_usb_disconnect.Click += new System.EventHandler(this.btn_usb_disconnect_Click);
            this.grp_bluetooth.Controls.Add(this.flp_bluetooth);
            this.grp_bluetooth.Name = "grp_bluetooth";
            this.grp_bluetooth.Size = new System.Drawing.Size(330, 90);
            this.grp_bluetooth.Text = "Bluetooth (Serial)";
            this.flp_bluetooth.Controls.Add(this.cb_com_ports);
            this.flp_bluetooth.Controls.Add(this.btn_com_connect);
            this.flp_bluetooth.Controls.Add(this.btn_com_close);
            this.flp_bluetooth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_bluetooth.Name = "flp_bluetooth";
            this.cb_com_ports.Name = "cb_com_ports";
            this.cb_com_ports.Size = new System.Drawing.Size(200, 21);
            this.btn_com_connect.AutoSize = true;
            this.btn_com_connect.Name = "btn_com_connect";
            this.btn_com_connect.Text = "Connect";
            this.btn_com_connect.Click += new System.EventHandler(this.btn_com_connect_Click);
            this.btn_com_close.AutoSize = true;
            this.btn_com_close.Name = "btn_com_close";
            this.btn_com_close.Text = "Close";
            this.btn_com_close.Click += new System.EventHandler(this.btn_com_close_Click);
            this.grp_general.Controls.Add(this.flp_general);
            this.grp_general.Name = "grp_general";
            this.grp_general.Size = new System.Drawing.Size(330, 120);
            this.grp_general.Text = "General";
            this.flp_general.Controls.Add(this.lbl_connection_state);
            this.flp_general.Controls.Add(this.btn_show_recorder);
            this.flp_general.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_general.Name = "flp_general";
            this.lbl_connection_state.AutoSize = true;
            this.lbl_connection_state.Name = "lbl_connection_state";
            this.lbl_connection_state.Text = "Not connected";
            this.btn_show_recorder.AutoSize = true;
            this.btn_show_recorder.Name = "btn_show_recorder";
            this.btn_show_recorder.Text = "Recorder";
            this.btn_show_recorder.Click += new System.EventHandler(this.btn_show_recorder_Click);
            this.tb_log.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tb_log.Name = "tb_log";
            this.tb_log.ReadOnly = true;
            this.tb_log.Size = new System.Drawing.Size(1024, 220);
            this.tb_log.Text = "";
            this.TimerConnectionState.Enabled = true;
            this.TimerConnectionState.Interval = 500;
            this.TimerConnectionState.Tick += new System.EventHandler(this.TimerConnectionState_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 760);
            this.Controls.Add(this.flp_commands);
            this.Controls.Add(this.tb_log);
            this.Name = "Main";
            this.Text = "SSR Device";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);

            this.ResumeLayout(false);

        }

        #endregion
    }
}
