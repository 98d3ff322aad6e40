using Lorbenia.Commerce.SignatureDetail.BOC;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    /// <summary>
    /// Shows the details of a time stamp notified by the signature tree; hides for anything else.
    /// </summary>
    public class TimeStampDetailControl : UserControl, IObserver
    {
        private readonly ListView details = DetailList.Create();

        public TimeStampDetailControl()
        {
            Controls.Add(details);
        }

        /// <summary>
        /// Anything but a TimeStamp, a Signature included, hides the control; the previous rows
        /// stay until the next fill or Clear.
        /// </summary>
        public void Update(object obj)
        {
            TimeStamp timeStamp = obj as TimeStamp;
            Visible = timeStamp != null;
            if (timeStamp == null)
            {
                return;
            }
            // The serial number is guarded, so a time stamp without a certificate still fills.
            DetailList.Fill(details,
                "Čas časovej pečiatky", DetailList.Time(timeStamp.Time),
                "Druh časovej pečiatky", timeStamp.Type,
                "Vydavateľ časovej pečiatky", DetailList.Name(timeStamp.Certificate),
                "Vydavateľ certifikátu", DetailList.Name(timeStamp.Certificate, true),
                "Sériové číslo certifikátu", timeStamp.Certificate?.SerialNumber);
        }

        /// <summary>
        /// The XSLT argument is ignored; the result matches the one-argument overload.
        /// </summary>
        public void Update(object obj, string customXSLT)
        {
            Update(obj);
        }

        public void Clear()
        {
            details.Items.Clear();
            Visible = false;
        }
    }
}
