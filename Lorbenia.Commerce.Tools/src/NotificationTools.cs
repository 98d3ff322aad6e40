using System;
using System.Windows.Forms;
using MessageTools = Lorbenia.Sysfra.FrontEnd.Notification.Tools;

namespace Lorbenia.Commerce.Tools
{
    /// <summary>
    /// Oznamy o platnosti licencie, ktore programy ukazuju pri starte (modalne okno spravy).
    /// </summary>
    public static class NotificationTools
    {
        private const string Title = "Licencia";

        /// <summary>
        /// Pokyn, ktory sa ukaze v okne aktivacie licencie.
        /// </summary>
        public static string LicenseActivationText
        {
            get { return "Na ďalšiu prácu s programom je potrebné aktivovať licenciu."; }
        }

        /// <summary>
        /// Oznam, ze platnost licencie skoncila (datum konca, ak je znamy).
        /// </summary>
        public static void ShowLicenseExpiredModal(DateTime? expirationDate, Form owner = null)
        {
            var text = expirationDate.HasValue
                ? "Platnosť vašej licencie skončila " + expirationDate.Value.ToString("d.M.yyyy") + "."
                : "Platnosť vašej licencie skončila.";
            MessageTools.ShowMessage(owner, text, MessageTools.MessageType.Warning, Title);
        }

        /// <summary>
        /// Upozornenie, o kolko dni platnost licencie skonci.
        /// </summary>
        public static void ShowLicenseExpiringModal(int? daysUntilExpired, Form owner = null)
        {
            string when;
            if (daysUntilExpired == 0)
                when = "dnes";
            else if (daysUntilExpired == 1)
                when = "o 1 deň";
            else if (daysUntilExpired > 1 && daysUntilExpired < 5)
                when = "o " + daysUntilExpired + " dni";
            else
                when = "o " + daysUntilExpired + " dní";
            MessageTools.ShowMessage(owner, "Platnosť vašej licencie skončí " + when + ".", MessageTools.MessageType.Warning, Title);
        }
    }
}
