namespace SSR_Device
{
    partial class RecorderWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataVisualization.Charting.Chart RecorderChart;
        private System.Windows.Forms.NumericUpDown num_recorder_prescaler;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_rec_time;
        private System.Windows.Forms.ComboBox cb_ch_sel1;
        private System.Windows.Forms.ComboBox cb_ch_sel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_recorder_SWtrigger;
        private System.Windows.Forms.Button btn_recorder_triggerStart;
        private System.Windows.Forms.Button btn_recorder_trigger;
        private System.Windows.Forms.Button btn_recorder_readout;
        private System.Windows.Forms.Label lbl_triggerstatus;
        private System.Windows.Forms.Timer TimerGetStatus;
        private System.Windows.Forms.ComboBox cb_trigger_select;
        private System.Windows.Forms.Label label5;
    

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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecorderWindow));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.RecorderChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.cb_trigger_select = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btn_recorder_SWtrigger = new System.Windows.Forms.Button();
            this.btn_recorder_triggerStart = new System.Windows.Forms.Button();
            this.btn_recorder_trigger = new System.Windows.Forms.Button();
            this.btn_recorder_readout = new System.Windows.Forms.Button();
            this.cb_ch_sel2 = new System.Windows.Forms.ComboBox();
            this.cb_ch_sel1 = new System.Windows.Forms.ComboBox();
            this.tb_rec_time = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lbl_triggerstatus = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.num_recorder_prescaler = new System.Windows.Forms.NumericUpDown();
            this.TimerGetStatus = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RecorderChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_recorder_prescaler)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.RecorderChart);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.cb_trigger_select);
            this.splitContainer1.Panel2.Controls.Add(this.label5);
            this.splitContainer1.Panel2.Controls.Add(this.btn_recorder_SWtrigger);
            this.splitContainer1.Panel2.Controls.Add(this.btn_recorder_triggerStart);
            this.splitContainer1.Panel2.Controls.Add(this.btn_recorder_trigger);
            this.splitContainer1.Panel2.Controls.Add(this.btn_recorder_readout);
            this.splitContainer1.Panel2.Controls.Add(this.cb_ch_sel2);
            this.splitContainer1.Panel2.Controls.Add(this.cb_ch_sel1);
            this.splitContainer1.Panel2.Controls.Add(this.tb_rec_time);
            this.splitContainer1.Panel2.Controls.Add(this.label4);
            this.splitContainer1.Panel2.Controls.Add(this.lbl_triggerstatus);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.num_recorder_prescaler);
            this.splitContainer1.Size = new System.Drawing.Size(1056, 661);
            this.splitContainer1.SplitterDistance = 781;
            this.splitContainer1.TabIndex = 0;
            // 
            // RecorderChart
            // 
            chartArea1.AxisX.LabelStyle.Format = "0.#";
            chartArea1.AxisY.LabelStyle.Format = "0.##";
            chartArea1.Name = "ChartArea1";
            this.RecorderChart.ChartAreas.Add(chartArea1);
            this.RecorderChart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.RecorderChart.Legends.Add(legend1);
            this.RecorderChart.Location = new System.Drawing.Point(0, 0);
            this.RecorderChart.Margin = new System.Windows.Forms.Padding(2);
            this.RecorderChart.Name = "RecorderChart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Legend = "Legend1";
            series2.Name = "Series2";
            this.RecorderChart.Series.Add(series1);
            this.RecorderChart.Series.Add(series2);
            this.RecorderChart.Size = new System.Drawing.Size(781, 661);
            this.RecorderChart.TabIndex = 26;
            this.RecorderChart.Text = "Data Logger";
            // 
            // cb_trigger_select
            // 
            this.cb_trigger_select.DisplayMember = "0";
            this.cb_trigger_select.FormattingEnabled = true;
            this.cb_trigger_select.Items.AddRange(new object[] {
            "DIGTRIG_FUSE_ON",
            "DIGTRIG_FUSE_OFF",
            "DIGTRIG_FAULT",
            "DIGTRIG_OCD",
            "DIGTRIG_DESAT",
            "DIGTRIG_OCD_LATCH"});
            this.cb_trigger_select.Location = new System.Drawing.Point(100, 234);
            this.cb_trigger_select.Name = "cb_trigger_select";
            this.cb_trigger_select.Size = new System.Drawing.Size(156, 21);
            this.cb_trigger_select.TabIndex = 100;
            this.cb_trigger_select.SelectedIndexChanged += new System.EventHandler(this.cb_trigger_select_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 237);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 99;
            this.label5.Text = "Trigger Select:";
            // 
            // btn_recorder_SWtrigger
            // 
            this.btn_recorder_SWtrigger.Location = new System.Drawing.Point(29, 57);
            this.btn_recorder_SWtrigger.Name = "btn_recorder_SWtrigger";
            this.btn_recorder_SWtrigger.Size = new System.Drawing.Size(110, 39);
            this.btn_recorder_SWtrigger.TabIndex = 98;
            this.btn_recorder_SWtrigger.Text = "Manual SW Trigger";
            this.btn_recorder_SWtrigger.UseVisualStyleBackColor = true;
            this.btn_recorder_SWtrigger.Click += new System.EventHandler(this.btn_recorder_SWtrigger_Click);
            // 
            // btn_recorder_triggerStart
            // 
            this.btn_recorder_triggerStart.Location = new System.Drawing.Point(29, 12);
            this.btn_recorder_triggerStart.Name = "btn_recorder_triggerStart";
            this.btn_recorder_triggerStart.Size = new System.Drawing.Size(110, 39);
            this.btn_recorder_triggerStart.TabIndex = 98;
            this.btn_recorder_triggerStart.Text = "Recorder Trigger Start";
            this.btn_recorder_triggerStart.UseVisualStyleBackColor = true;
            this.btn_recorder_triggerStart.Click += new System.EventHandler(this.btn_recorder_triggerStart_Click);
            // 
            // btn_recorder_trigger
            // 
            this.btn_recorder_trigger.Location = new System.Drawing.Point(29, 265);
            this.btn_recorder_trigger.Name = "btn_recorder_trigger";
            this.btn_recorder_trigger.Size = new System.Drawing.Size(110, 39);
            this.btn_recorder_trigger.TabIndex = 101;
            this.btn_recorder_trigger.Text = "Recorder Trigger";
            this.btn_recorder_trigger.UseVisualStyleBackColor = true;
            this.btn_recorder_trigger.Click += new System.EventHandler(this.btn_recorder_trigger_Click);
            // 
            // btn_recorder_readout
            // 
            this.btn_recorder_readout.Location = new System.Drawing.Point(145, 265);
            this.btn_recorder_readout.Name = "btn_recorder_readout";
            this.btn_recorder_readout.Size = new System.Drawing.Size(110, 39);
            this.btn_recorder_readout.TabIndex = 102;
            this.btn_recorder_readout.Text = "Readout";
            this.btn_recorder_readout.UseVisualStyleBackColor = true;
            this.btn_recorder_readout.Click += new System.EventHandler(this.btn_recorder_readout_Click);
            // 
            // cb_ch_sel2
            // 
            this.cb_ch_sel2.FormattingEnabled = true;
            this.cb_ch_sel2.Items.AddRange(new object[] {
            "AMEAS_V_CAP",
            "AMEAS_V_DESAT",
            "AMEAS_V_DRV",
            "AMEAS_V_FUSE",
            "AMEAS_V_GATE_RB",
            "AMEAS_V_ISENSE",
            "AMEAS_V_NTC1",
            "AMEAS_V_NTC2",
            "AMEAS_V_OCD_thr",
            "AMEAS_V_SENSE",
            "AMEAS_Vtemp1",
            "AMEAS_Vtemp2",
            "AMEAS_Vtemp3",
            "Status Flags"});
            this.cb_ch_sel2.Location = new System.Drawing.Point(100, 140);
            this.cb_ch_sel2.Name = "cb_ch_sel2";
            this.cb_ch_sel2.Size = new System.Drawing.Size(156, 21);
            this.cb_ch_sel2.TabIndex = 97;
            this.cb_ch_sel2.SelectedIndexChanged += new System.EventHandler(this.cb_ch_sel2_SelectedIndexChanged);
            // 
            // cb_ch_sel1
            // 
            this.cb_ch_sel1.DisplayMember = "0";
            this.cb_ch_sel1.FormattingEnabled = true;
            this.cb_ch_sel1.Items.AddRange(new object[] {
            "AMEAS_V_CAP",
            "AMEAS_V_DESAT",
            "AMEAS_V_DRV",
            "AMEAS_V_FUSE",
            "AMEAS_V_GATE_RB",
            "AMEAS_V_ISENSE",
            "AMEAS_V_NTC1",
            "AMEAS_V_NTC2",
            "AMEAS_V_OCD_thr",
            "AMEAS_V_SENSE",
            "AMEAS_Vtemp1",
            "AMEAS_Vtemp2",
            "AMEAS_Vtemp3",
            "Status Flags"});
            this.cb_ch_sel1.Location = new System.Drawing.Point(100, 112);
            this.cb_ch_sel1.Name = "cb_ch_sel1";
            this.cb_ch_sel1.Size = new System.Drawing.Size(156, 21);
            this.cb_ch_sel1.TabIndex = 97;
            this.cb_ch_sel1.SelectedIndexChanged += new System.EventHandler(this.cb_ch_sel1_SelectedIndexChanged);
            // 
            // tb_rec_time
            // 
            this.tb_rec_time.Enabled = false;
            this.tb_rec_time.Location = new System.Drawing.Point(100, 208);
            this.tb_rec_time.Name = "tb_rec_time";
            this.tb_rec_time.Size = new System.Drawing.Size(74, 20);
            this.tb_rec_time.TabIndex = 96;
            this.tb_rec_time.Text = "102,4 ms";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(30, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 95;
            this.label4.Text = "CH2 Select:";
            // 
            // lbl_triggerstatus
            // 
            this.lbl_triggerstatus.AutoSize = true;
            this.lbl_triggerstatus.Location = new System.Drawing.Point(161, 25);
            this.lbl_triggerstatus.Name = "lbl_triggerstatus";
            this.lbl_triggerstatus.Size = new System.Drawing.Size(82, 13);
            this.lbl_triggerstatus.TabIndex = 95;
            this.lbl_triggerstatus.Text = "Trigger Status...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 212);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 95;
            this.label2.Text = "Recording Time:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 116);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 95;
            this.label3.Text = "CH1 Select:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(38, 178);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 95;
            this.label1.Text = "PreScaler:";
            // 
            // num_recorder_prescaler
            // 
            this.num_recorder_prescaler.Location = new System.Drawing.Point(100, 176);
            this.num_recorder_prescaler.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.num_recorder_prescaler.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_recorder_prescaler.Name = "num_recorder_prescaler";
            this.num_recorder_prescaler.Size = new System.Drawing.Size(52, 20);
            this.num_recorder_prescaler.TabIndex = 94;
            this.num_recorder_prescaler.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_recorder_prescaler.ValueChanged += new System.EventHandler(this.num_recorder_prescaler_ValueChanged);
            // 
            // TimerGetStatus
            // 
            this.TimerGetStatus.Tick += new System.EventHandler(this.TimerGetStatus_Tick);
            // 
            // RecorderWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1056, 661);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RecorderWindow";
            this.Text = "RecorderWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecorderWindow_FormClosing);
            this.Load += new System.EventHandler(this.RecorderWindow_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RecorderChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_recorder_prescaler)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
