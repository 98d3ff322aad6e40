/*
 * Holds an immutable pair of plugin name and object format identifier, both set in the
 * constructor. The license check compares Plugin with a descriptor's plugin list and matches
 * ObjectFormatIdentifier against its regex patterns.
 */
namespace Lorbenia.Beldebex.DSigner.Common.Licensing
{
    public class LicenseObject
    {
        #region Constructors

        public LicenseObject( string plugin, string objectFormatIdentifier )
        {
            this.m_Plugin = plugin;
            this.m_ObjectFormatIdentifier = objectFormatIdentifier;
        }

        #endregion

        #region Properties

        public string Plugin
        {
            get
            {
                return m_Plugin;
            }
        }

        public string ObjectFormatIdentifier
        {
            get
            {
                return m_ObjectFormatIdentifier;
            }
        }

        #endregion

        #region Fields

        private string m_Plugin;
        private string m_ObjectFormatIdentifier;

        #endregion
    }
}
