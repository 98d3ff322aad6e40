namespace Lorbenia.eDesk.Tools.Controls
{
	partial class DayConfigurationControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cbDay = new System.Windows.Forms.CheckBox();
            this.bsDayConfiguration = new System.Windows.Forms.BindingSource();
            this.label1 = new System.Windows.Forms.Label();
            this.timePickerTo = new Tools.Controls.TimePicker();
            this.timePickerFrom = new Tools.Controls.TimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.bsDayConfiguration)).BeginInit();
            this.SuspendLayout();
            // 
            // cbDay
            // 
            this.cbDay.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsDayConfiguration, "Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbDay.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbDay.Location = new System.Drawing.Point(0, 0);
            this.cbDay.Name = "cbDay";
            this.cbDay.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.cbDay.Size = new System.Drawing.Size(80, 29);
            this.cbDay.TabIndex = 0;
            this.cbDay.Text = "Day";
            this.cbDay.UseVisualStyleBackColor = true;
            this.cbDay.CheckedChanged += new System.EventHandler(this.cbDay_CheckedChanged);
            // 
            // bsDayConfiguration
            // 
            this.bsDayConfiguration.DataSource = typeof(Lorbenia.eDeskReader.Shared.Dol.Settings.DayConfiguration);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(160, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 29);
            this.label1.TabIndex = 7;
            this.label1.Text = " - ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timePickerTo
            // 
            this.timePickerTo.DataBindings.Add(new System.Windows.Forms.Binding("Time", this.bsDayConfiguration, "TimeTo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.timePickerTo.Dock = System.Windows.Forms.DockStyle.Right;
            this.timePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timePickerTo.Location = new System.Drawing.Point(188, 0);
            this.timePickerTo.Name = "timePickerTo";
            this.timePickerTo.ShowUpDown = true;
            this.timePickerTo.Size = new System.Drawing.Size(80, 20);
            this.timePickerTo.TabIndex = 8;
            this.timePickerTo.Time = System.TimeSpan.Parse("23:59:59.9990000");
            this.timePickerTo.Value = new System.DateTime(2016, 9, 22, 23, 59, 59, 999);
            this.timePickerTo.ValueChanged += new System.EventHandler(this.timePickerTo_ValueChanged);
            // 
            // timePickerFrom
            // 
            this.timePickerFrom.DataBindings.Add(new System.Windows.Forms.Binding("Time", this.bsDayConfiguration, "TimeFrom", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.timePickerFrom.Dock = System.Windows.Forms.DockStyle.Left;
            this.timePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timePickerFrom.Location = new System.Drawing.Point(80, 0);
            this.timePickerFrom.Name = "timePickerFrom";
            this.timePickerFrom.ShowUpDown = true;
            this.timePickerFrom.Size = new System.Drawing.Size(80, 20);
            this.timePickerFrom.TabIndex = 6;
            this.timePickerFrom.Time = System.TimeSpan.Parse("00:00:00");
            this.timePickerFrom.Value = new System.DateTime(2016, 9, 22, 0, 0, 0, 0);
            this.timePickerFrom.ValueChanged += new System.EventHandler(this.timePickerFrom_ValueChanged);
            // 
            // DayConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.timePickerTo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.timePickerFrom);
            this.Controls.Add(this.cbDay);
            this.Name = "DayConfigurationControl";
            this.Size = new System.Drawing.Size(268, 29);
            ((System.ComponentModel.ISupportInitialize)(this.bsDayConfiguration)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.CheckBox cbDay;
		public System.Windows.Forms.BindingSource bsDayConfiguration;
		private TimePicker timePickerFrom;
		private System.Windows.Forms.Label label1;
		private TimePicker timePickerTo;

	}
}
