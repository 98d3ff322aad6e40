/*
 * A modal dialog for picking a date and a time to the second. A calendar gives the date, three
 * combo boxes give hour, minute and second, and two labels show the combined value. The held value
 * auxDateTime starts as the current time. SetSelectedDate replaces it and pushes it into the
 * controls, and the Loaded handler fills the boxes once and pushes it again. The selection handler
 * rewrites the labels, OK rebuilds the result by parsing the label text back and closes with
 * DialogResult true, and Cancel or Escape close with false.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Dialogs
{
    /// <summary>
    /// Interaction logic for DateTimePickerWindow.xaml
    /// </summary>
    internal sealed partial class DateTimePickerWindow : Window
    {
        DateTime auxDateTime = DateTime.Now;
        public DateTimePickerWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            // Loaded can fire more than once, so the boxes are filled only while empty to avoid
            // duplicate items. Items are unpadded strings "0" to "59", and hours stop at "23".
            if (HourBox.Items.Count == 0)
            {
                for (int i = 0; i < 60; i++)
                {
                    if (i < 24) HourBox.Items.Add(i.ToString());
                    MinuteBox.Items.Add(i.ToString());
                    SecondBox.Items.Add(i.ToString());
                }
            }
            InnerSetDateTime(auxDateTime);
        }

        public DateTime GetSelectedDate()
        {
            return auxDateTime;
        }
        public void SetSelectedDate(DateTime value)
        {
            auxDateTime = value;
            InnerSetDateTime(auxDateTime);
        }

        private void InnerSetDateTime(DateTime value) {            
            DateCalendar.SelectedDate = value.Date;
            DateCalendar.DisplayDate = value.Date;

            // Selection matches by string equality against the unpadded items, so 9 selects "9".
            // If this runs before Loaded the boxes are still empty and nothing is selected, but
            // Window_Loaded reapplies auxDateTime afterwards.
            HourBox.SelectedItem = value.Hour.ToString();
            MinuteBox.SelectedItem = value.Minute.ToString();
            SecondBox.SelectedItem = value.Second.ToString();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {            
            // The labels hold culture-formatted long date and long time text, which DateTime.Parse
            // reads back in the same current culture.
            auxDateTime = DateTime.SpecifyKind(DateTime.Parse(this.DateLabel.Content + " " + this.TimeLabel.Content), DateTimeKind.Local); 
            this.DialogResult = true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {            
            this.DialogResult = false;
        }
        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            // Only the controls change here; auxDateTime keeps its old value until OK is pressed.
            InnerSetDateTime(DateTime.Now);
        }

        private void Date_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            // With no calendar selection, the labels fall back to the current time.
            DateTime selectedDate = DateTime.Now;
            if (DateCalendar.SelectedDate.HasValue)
            {
                // Convert.ToInt32 on a null SelectedItem yields 0, so an unselected box counts as
                // zero.
                selectedDate = DateTime.SpecifyKind(new DateTime(DateCalendar.SelectedDate.Value.Date.Year, DateCalendar.SelectedDate.Value.Date.Month, DateCalendar.SelectedDate.Value.Date.Day, Convert.ToInt32(HourBox.SelectedItem), Convert.ToInt32(MinuteBox.SelectedItem), Convert.ToInt32(SecondBox.SelectedItem)), DateTimeKind.Local);
            }              
            DateLabel.Content = selectedDate.ToLongDateString();
            TimeLabel.Content = selectedDate.ToLongTimeString();
        }

        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // The handler ignores its arguments, so nulls are passed.
                btnCancel_Click(null, null);
            }
        }
    }
}
