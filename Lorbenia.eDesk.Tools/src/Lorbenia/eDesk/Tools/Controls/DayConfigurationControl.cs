/*
 * Lets the user enable a day and pick a from-to time range for it, with the checkbox and both
 * pickers data-bound through bsDayConfiguration. Checking or unchecking the day enables or
 * disables the pickers. The two ValueChanged handlers keep From no earlier than MinTime and no
 * later than To, and To no earlier than From and no later than MaxTime. Setting MinTime or MaxTime
 * re-runs the matching handler so the current value is clamped at once.
 */
using System;
using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Controls
{
	public partial class DayConfigurationControl : UserControl
	{
		private TimeSpan _minTime = new TimeSpan(0, 0, 0);
		public TimeSpan MinTime
		{
			get
			{
				return _minTime;
			}
			set
			{
				_minTime = value;
				timePickerFrom_ValueChanged(null, EventArgs.Empty);
			}
		}
		
		private TimeSpan _maxTime = new TimeSpan(23, 59, 59);
		public TimeSpan MaxTime
		{
			get
			{
				return _maxTime;
			}
			set
			{
				_maxTime = value;
				timePickerTo_ValueChanged(null, EventArgs.Empty);
			}
		}

		public DayConfigurationControl()
		{
			InitializeComponent();
		}

		public string DayText
		{
			get
			{
				return cbDay.Text;
			}
			set
			{
				cbDay.Text = value;
			}
		}

		public CheckBox Day
		{
			get
			{
				return cbDay;
			}
		}

		private void cbDay_CheckedChanged(object sender, EventArgs e)
		{
			EnableOrDisableTimePickers();
		}

		public void EnableOrDisableTimePickers()
		{
			// While cbDay itself is disabled, the pickers keep whatever Enabled state they already
			// had.
			if (cbDay.Enabled)
			{
				timePickerFrom.Enabled = timePickerTo.Enabled = cbDay.Checked;
			}
		}

		private void timePickerFrom_ValueChanged(object sender, EventArgs e)
		{
			if (timePickerFrom.Time < _minTime)
			{
				timePickerFrom.Time = _minTime;
			}

			if (timePickerFrom.Time > timePickerTo.Time)
			{
				// Example: with From 18:00 and To 17:00, From becomes 17:00, and then 16:00 if
				// MaxTime is 16:00.
				timePickerFrom.Time = timePickerTo.Time;
				if (timePickerFrom.Time > _maxTime)
				{
					timePickerFrom.Time = _maxTime;
				}
			}
		}

		private void timePickerTo_ValueChanged(object sender, EventArgs e)
		{
			if (timePickerTo.Time < timePickerFrom.Time)
			{
				timePickerTo.Time = timePickerFrom.Time;
				if (timePickerTo.Time < _minTime)
				{
					timePickerTo.Time = _minTime;
				}
			}

			if (timePickerTo.Time > _maxTime)
			{
				timePickerTo.Time = _maxTime;
			}
		}

	}
}
