/*
 * Shows a dialog that lets the user choose whether signing uses the live system clock or a date
 * and time typed into six fields, and hands the choice back through two read-only properties. The
 * constructor stores the caller's type and date, and the Loaded handler localizes the text, checks
 * the matching radio button and starts a one-second timer that keeps the system option's label
 * showing the current time. Switching to the manual option reveals the entry panel and fills it
 * from the stored date or, if there is none, from now. Each field is range-checked as it is
 * edited, and failing fields are collected in a shared list that the OK handler checks before it
 * builds the DateTime and closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    /// <summary>
    /// Interaction logic for frmSigningTimeSettings.xaml
    /// </summary>
    public partial class frmSigningTimeSettings : Window
    {
        /// <summary>
        /// Local and Current share the value 0 with System, so every switch in this class sends
        /// them to the System case, and after assignment they cannot be told apart from it.
        /// </summary>
        public enum SigningTimeType
        {
            System = 0,
            Manual = 1,
            // names the signer windows use for the system time
            Local = System,
            Current = System
        }
        /// <summary>
        /// Both values are set before InitializeComponent and are replaced only by the OK handler,
        /// so after the dialog closes without a true result they still hold what the caller passed
        /// in.
        /// </summary>
        private SigningTimeType signingTimeType;
        private DateTime? specifiedTime;

        /// <summary>
        /// Created with the window but only wired and started in Window_Loaded; a DispatcherTimer
        /// ticks on the UI thread, so its handler can write to controls directly.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// specifiedDateTime defaults to null, and the manual option later turns null into the
        /// current time when it fills the fields.
        /// </summary>
        public frmSigningTimeSettings(SigningTimeType signingTimeTypeValue, DateTime? specifiedDateTime = null)
        {
            setSigningTimeTypeValue(signingTimeTypeValue);
            setSpecifiedDateTime(specifiedDateTime);

            // The stored values are set first; the controls that show them are built here but are
            // only filled in Window_Loaded.
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Localization writes plain text into the system radio button, which the formatted
            // label with the clock then replaces a few lines below.
            ApplyLng();

            SetTypeHandler(SigningTimeTypeValue);
            // The resource string is used as a format pattern with the time as its one argument:
            // 24-hour time, then day, month and year separated by dots.
            systemRadioButton.Content = String.Format(LanguageReader.GetString("rSigningOption_SystemTime"), DateTime.Now.ToString("HH:mm:ss dd.MM.yyyy"));

            timer.Tick += new EventHandler(timer_Tick);    // Everytime timer ticks, timer_Tick will be called
            // A one-second interval matches the seconds shown in the label, so the clock never
            // lags by more than a second.
            timer.Interval = new TimeSpan(0, 0, 1);             // Timer will tick evert second

            timer.Start();                              // Timer is running
        }

        void timer_Tick(object sender, EventArgs e) // Timer calls this function
        {
            // Builds the same text as Window_Loaded, so the seconds shown keep advancing while the
            // dialog is open.
            systemRadioButton.Content = String.Format(LanguageReader.GetString("rSigningOption_SystemTime"), DateTime.Now.ToString("HH:mm:ss dd.MM.yyyy"));
        }

        /// <summary>
        /// Read by the caller after the dialog closes; it changes only in btOK_Click.
        /// </summary>
        public SigningTimeType SigningTimeTypeValue
        {
            get { return signingTimeType; }
        }
        private void setSigningTimeTypeValue(SigningTimeType value)
        {
            signingTimeType = value;
        }

        /// <summary>
        /// Null when OK was pressed with the system option, or when the caller passed none and the
        /// manual option was not confirmed.
        /// </summary>
        public DateTime? SpecifiedDateTime
        {
            get { return specifiedTime; }
        }
        private void setSpecifiedDateTime(DateTime? value)
        {
            specifiedTime = value;
        }

        /// <summary>
        /// Only 0 and 1 have cases; Local and Current land in the System case because they share
        /// its value, and any other value leaves both buttons as they were.
        /// </summary>
        private void SetTypeHandler(SigningTimeType signingTimeTypeValue)
        {
            switch (signingTimeTypeValue)
            {
                case SigningTimeType.System:
                    systemRadioButton.IsChecked = true;
                    manualRadioButton.IsChecked = false;
                    break;
                case SigningTimeType.Manual:
                    systemRadioButton.IsChecked = false;
                    manualRadioButton.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Sets user time value on form.
        /// </summary>
        /// <param name="specifiedValue"></param>
        private void SetUserTime(DateTime specifiedValue)
        {
            // Each assignment raises TextChanged, so the fields are validated and invalidControls
            // is updated while they are filled. Two-digit padding turns 7 into "07", but the year
            // is written unpadded.
            dayTextBox.Text = specifiedValue.Day.ToString("00");
            monthTextBox.Text = specifiedValue.Month.ToString("00");
            yearTextBox.Text = specifiedValue.Year.ToString();
            hourTextBox.Text = specifiedValue.Hour.ToString("00");
            minuteTextBox.Text = specifiedValue.Minute.ToString("00");
            secondTextBox.Text = specifiedValue.Second.ToString("00");
        }

        /// <summary>
        /// Gets current selected type on form, but doesn't assign it to SigningTimeTypeValue
        /// </summary>
        /// <returns>Form selected enum</returns>
        private SigningTimeType getSelectedSigningTimeType()
        {
            // When neither button reports checked, the method falls through to System, so callers
            // always get one of the two cases.
            if (systemRadioButton.IsChecked.Value)
            {
                return SigningTimeType.System;
            }
            if (manualRadioButton.IsChecked.Value)
            {
                return SigningTimeType.Manual;
            }
            //Should not reach...
            return SigningTimeType.System;
        }

        private void radType_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Skips changes raised while InitializeComponent is still building the tree, when the
            // panel and text boxes this handler touches may not exist yet.
            if (!IsLoaded)
            {
                return;
            }

            switch (getSelectedSigningTimeType())
            {
                case SigningTimeType.System:
                    manualPanelBorder.Visibility = Visibility.Collapsed;
                    break;
                case SigningTimeType.Manual:
                    manualPanelBorder.Visibility = Visibility.Visible;
                    // A previously confirmed or caller-supplied time is shown again; without one,
                    // the fields start from the current local time.
                    if (!SpecifiedDateTime.HasValue)
                    {
                        SetUserTime(System.DateTime.Now);
                    }
                    else
                    {
                        SetUserTime(SpecifiedDateTime.Value);
                    }
                    break;
            }
        }

        private void ApplyLng()
        {
            // Sets the window's language tag to the same culture as the strings loaded below, so
            // culture-aware rendering in the window matches them.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(Lorbenia.Beldebex.DSigner.Common.LanguageReader.GetCurrentIetfLanguageTag());
            headerTextBlock.Text = LanguageReader.GetString("rSigningOption_SelectTimeSource");
            leadRun.Text = LanguageReader.GetString("rSigningOption_SigningTimeWarningSegment1");
            trailRun.Text = LanguageReader.GetString("rSigningOption_SigningTimeWarningSegment2");
            systemRadioButton.Content = LanguageReader.GetString("rSigningOption_SystemTime");
            manualRadioButton.Content = LanguageReader.GetString("rSigningOption_SpecifiedTime");
            dayLabel.Content = LanguageReader.GetString("rSigningOption_Day");
            monthLabel.Content = LanguageReader.GetString("rSigningOption_Month");
            yearLabel.Content = LanguageReader.GetString("rSigningOption_Year");
            hourLabel.Content = LanguageReader.GetString("rSigningOption_Hour");
            minuteLabel.Content = LanguageReader.GetString("rSigningOption_Minute");
            secondLabel.Content = LanguageReader.GetString("rSigningOption_Second");
            okButton.Content = LanguageReader.GetString("rConfirm_Optional_OK");
            cancelButton.Content = LanguageReader.GetString("rConfirm_Optional_Cancel");
            Title = LanguageReader.GetString("rSigningOption_SelectTimeSource");
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // The stored type is updated only when the dialog closes with OK, so a cancel after a
            // failed validation still leaves the caller's values.
            SigningTimeType type = getSelectedSigningTimeType();
            switch (type)
            {
                case SigningTimeType.System:
                    setSpecifiedDateTime(null);
                    break;
                case SigningTimeType.Manual:
                    // Uses the list kept by sSigningTime_TextChanged: any field that failed its
                    // range check stops OK here, and its label name is listed, one per line, in
                    // the message details.
                    if (invalidControls.Count != 0)
                    {
                        Tools.ShowMessage(this, LanguageReader.GetString("rSigningOption_CheckInput"), String.Join(Environment.NewLine, invalidControls), Tools.MessageType.Error);
                        return;
                    }
                    try
                    {
                        // The field checks allow day 31 in any month, so day 31 with month 2
                        // passes them and is rejected only here, when the DateTime constructor
                        // throws; the catch then shows the entered values as day.month.year
                        // hour:minute:second with the exception text.
                        setSpecifiedDateTime(new System.DateTime(
                            Convert.ToInt32(yearTextBox.Text),
                            Convert.ToInt32(monthTextBox.Text),
                            Convert.ToInt32(dayTextBox.Text),
                            Convert.ToInt32(hourTextBox.Text),
                            Convert.ToInt32(minuteTextBox.Text),
                            Convert.ToInt32(secondTextBox.Text)
                        ));
                    }
                    catch (Exception ex)
                    {
                        Tools.ShowMessage(this, String.Format(LanguageReader.GetString("rSigningOption_DateTimeInvalid"), String.Format("{0}.{1}.{2} {3}:{4}:{5}", dayTextBox.Text, monthTextBox.Text, yearTextBox.Text, hourTextBox.Text, minuteTextBox.Text, secondTextBox.Text)), ex.Message, Tools.MessageType.Error);
                        return;
                    }
                    break;
            }
            // Setting DialogResult to true closes the dialog. The type is stored here and the date
            // on the System and Manual paths above, which both end here.
            setSigningTimeTypeValue(type);
            this.DialogResult = true;
        }


        /// <summary>
        /// Parses the text to an integer, so empty or non-numeric text fails, then checks the range
        /// that belongs to the field's control name. Every failure message names the field by its
        /// label, and each valid case returns a result with no error content. A name outside the
        /// six known ones throws instead of returning a result.
        /// </summary>
        private ValidationResult ValidateDateTimeField(string fieldText, string fieldName, string displayName)
        {
            int convertedFieldValue;
            try
            {
                convertedFieldValue = Convert.ToInt32(fieldText);
            }
            catch
            {
                return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
            }

            switch (fieldName)
            {
                case "eDay":
                    // Day is checked against 31 whatever the month, which leaves the month-length
                    // check to the DateTime constructor in btOK_Click.
                    if (convertedFieldValue < 1 || convertedFieldValue > 31) // we assume the user won't want more precision
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                case "eMonth":
                    if (convertedFieldValue < 1 || convertedFieldValue > 12)
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                case "eYear":
                    // 1 to 9999 matches the year range that DateTime accepts.
                    if (convertedFieldValue < 1 || convertedFieldValue > 9999)
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                case "eHour":
                    if (convertedFieldValue < 0 || convertedFieldValue > 23)
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                case "eMin":
                    if (convertedFieldValue < 0 || convertedFieldValue > 59)
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                case "eSec":
                    if (convertedFieldValue < 0 || convertedFieldValue > 59)
                    {
                        return new ValidationResult(false, String.Format(LanguageReader.GetString("rSigningOption_BadValueInField"), displayName));
                    }
                    else
                    {
                        return new ValidationResult(true, null);
                    }
                default:
                    throw new System.InvalidCastException(fieldName + "does not name a valid control for input.");
            }
        }


        /// <summary>
        /// Holds the label texts of fields whose last edit failed validation. Entries are added and
        /// removed by display name behind Contains checks, so no name appears twice, and btOK_Click
        /// reads its count and joins its contents.
        /// </summary>
        List<string> invalidControls = new List<string>();
        private void sSigningTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // do internal validation
            string fieldText = ((TextBox)sender).Text;
            string fieldName = ((TextBox)sender).Name;
            // The display name comes from the Label linked through AutomationProperties.LabeledBy,
            // so each date text box needs that link for the name used in messages and in
            // invalidControls.
            string displayName = ((Label)AutomationProperties.GetLabeledBy((TextBox)sender) as System.Windows.Controls.Label).Content as string;

            ValidationResult result = ValidateDateTimeField(fieldText, fieldName, displayName);
            // Valid fields get the OK template and lose their tooltip; invalid ones get the Error
            // template with the validation message as tooltip, so the shown state always follows
            // the last edit.
            if (result.IsValid)
            {
                ((TextBox)sender).Template = this.FindResource("OK") as ControlTemplate;
                ((TextBox)sender).ToolTip = null;
                if (invalidControls.Contains(displayName))
                {
                    invalidControls.Remove(displayName);
                }
            }
            else
            {
                ((TextBox)sender).Template = this.FindResource("Error") as ControlTemplate;
                ((TextBox)sender).ToolTip = result.ErrorContent;
                if (!invalidControls.Contains(displayName))
                {
                    invalidControls.Add(displayName);
                }
            }
        }
    }
}
