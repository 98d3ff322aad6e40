using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// COM rozhranie AsicFactory: the COM-visible public members of AsicFactoryBase and GetVersion.
    /// </summary>
    [ComVisible(true)]
    [Guid("0B6C3E2A-5D41-4F7E-9A3B-2C8D1E6F4A51")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAsicFactory
    {
        /// <summary>
        /// COM has no overloads, so the exported type library gives the later Initialize and
        /// JoinContainers overloads suffixed names, and script callers use those names.
        /// </summary>
        void Initialize(string appIdentification);
        void Initialize(string appIdentification, string asicB64);
        void Initialize(string appIdentification, string asicB64, string fileName);
        void Initialize(string appIdentification, byte[] asic);
        void Initialize(string appIdentification, byte[] asic, string fileName);
        bool IsInitialized();
        string ErrorMessage { get; }
        int CheckContainer();
        int JoinContainers(byte[] asicA, byte[] asicB, out byte[] joinedAsic);
        int JoinContainers(string asicAB64, string asicBB64, out string joinedAsicB64);
        string GetInfo(int type);
        AsicInfo GetInfo();
        AsicType GetType();
        string GetVersion();
    }
}
