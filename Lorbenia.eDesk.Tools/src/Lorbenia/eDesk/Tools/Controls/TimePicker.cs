using System;
using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Controls
{
    /// <summary>
    /// Výber času dňa: Time je časť Value bez dátumu.
    /// </summary>
    public class TimePicker : DateTimePicker
    {
        public TimeSpan Time
        {
            get { return Value.TimeOfDay; }
            set { Value = Value.Date + value; }
        }

        /// <summary>
        /// Ohlási zmenu Time (väzba dát sleduje udalosť TimeChanged).
        /// </summary>
        public event EventHandler TimeChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            TimeChanged?.Invoke(this, eventargs);
        }
    }
}
