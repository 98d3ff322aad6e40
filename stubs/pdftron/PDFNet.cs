// Stand-in for pdftron.PDFNet, the library entry point of the pdftron PDF SDK (not served).
// The PDF work of this stand-in is done by PDFsharp; there is no native library to start,
// so Initialize only records that the library was started.
namespace pdftron
{
    public class PDFNet
    {
        public enum CMSType
        {
            e_lcms,
            e_icm,
            e_no_cms
        }

        private static bool initialized;
        private static CMSType colorManagement = CMSType.e_lcms;

        /// <summary>Starts the library. The key is handed on by the caller; this stand-in has no
        /// key check of its own (it runs like the SDK without a key) and makes no key.</summary>
        public static void Initialize(string license_key)
        {
            initialized = true;
        }

        public static void Initialize()
        {
            initialized = true;
        }

        public static void Terminate()
        {
            initialized = false;
        }

        public static void SetColorManagement(CMSType t)
        {
            colorManagement = t;
        }

        internal static bool IsInitialized
        {
            get { return initialized; }
        }
    }
}
