/*
 * Holds the bit flags the COM wrapper reports as both supported and enabled options, and its zero
 * success result.
 */
using System.Security.Permissions;
using System.Security;
using Microsoft.Win32;

namespace Lorbenia.Communication.DNMcNet
{
    internal static class NativeMethods
    {
        internal const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        internal const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;

        internal const int S_OK = 0;
    }
}
