using Lorbenia.Commerce.SignatureDetail.BOC;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    /// <summary>
    /// Shows the details of a signature notified by the signature tree; hides for anything else.
    /// </summary>
    public class SignatureDetailControl : UserControl, IObserver
    {
        /// <summary>
        /// The list and its layout come from DetailList.Create, so this control only hosts it and
        /// fills it.
        /// </summary>
        private readonly ListView details = DetailList.Create();

        public SignatureDetailControl()
        {
            Controls.Add(details);
        }

        /// <summary>
        /// Any object that is not a Signature, including null and a TimeStamp, hides the control
        /// and keeps the previous rows, which stay until the next fill or Clear.
        /// </summary>
        public void Update(object obj)
        {
            Signature signature = obj as Signature;
            Visible = signature != null;
            if (signature == null)
            {
                return;
            }
            // Labels and values alternate in pairs. The serial number and validity rows are
            // guarded against a missing certificate.
            DetailList.Fill(details,
                "Podpisovateľ", DetailList.Name(signature.Certificate),
                "Vydavateľ certifikátu", DetailList.Name(signature.Certificate, true),
                "Sériové číslo certifikátu", signature.Certificate?.SerialNumber,
                "Platnosť certifikátu", signature.Certificate == null ? null : DetailList.Time(signature.Certificate.NotBefore) + " - " + DetailList.Time(signature.Certificate.NotAfter),
                "Čas podpisu", DetailList.Time(signature.SigningTime),
                "Formát podpisu", signature.Version,
                "Identifikátor podpisu", signature.ID,
                "Počet časových pečiatok", signature.TimeStamps.Count.ToString());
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
