/*
 * Exposes a fixed pair of strings through a class that needs no setup.
 */
namespace DevExpress.UserSkins {
    using System.Windows.Forms;
    using DevExpress.Skins;

    #region [Common.Info]
    public class DCommerceSkin {
        public DCommerceSkin() {
        }
        
        /// <summary>
        /// Each read builds a new array, so changes by one caller never reach the next.
        /// </summary>
        public string[] SkinInfo1 { get { return new string[] { "DComm", "dcomm." }; } }
    }        
    #endregion
}
