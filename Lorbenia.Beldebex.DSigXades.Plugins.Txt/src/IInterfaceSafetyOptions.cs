namespace Lorbenia.Beldebex.DSigXades.Plugins {
  /// <summary>
  /// Base of the COM factories: the IObjectSafety option flags and result code their
  /// Get/SetInterfaceSafetyOptions answer with, and the registry subkey RegisterClass writes.
  /// </summary>
  public abstract class IInterfaceSafetyOptions {
    protected const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
    protected const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
    protected const int S_OK = 0;
    protected const string SUBKEY = "InprocServer32";
  }
}
