using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    /// <summary>
    /// The two-column list (item, value) of the detail panels.
    /// </summary>
    internal static class DetailList
    {
        public static ListView Create()
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None, BorderStyle = BorderStyle.None };
            list.Columns.Add("Položka", 180);
            list.Columns.Add("Hodnota", 380);
            return list;
        }

        /// <summary>
        /// Fills the list with the item and value pairs given one after the other.
        /// </summary>
        public static void Fill(ListView list, params string[] itemsAndValues)
        {
            list.Items.Clear();
            for (int i = 0; i + 1 < itemsAndValues.Length; i += 2)
            {
                list.Items.Add(new ListViewItem(new[] { itemsAndValues[i], itemsAndValues[i + 1] ?? string.Empty }));
            }
        }

        public static string Name(X509Certificate2 certificate, bool issuer = false)
        {
            return certificate?.GetNameInfo(X509NameType.SimpleName, issuer);
        }

        public static string Time(System.DateTime? time)
        {
            return time?.ToString("dd.MM.yyyy HH:mm:ss");
        }
    }
}
