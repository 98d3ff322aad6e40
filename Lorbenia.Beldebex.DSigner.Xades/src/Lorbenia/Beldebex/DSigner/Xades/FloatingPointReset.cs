using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// Resets the floating-point unit of the host's thread (a scripting host may leave it in a mode
    /// that .NET and WPF do not expect) before the component starts. Only Windows has msvcrt.
    /// </summary>
    internal static class FloatingPointReset
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void _fpreset();

        internal static void Action()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                _fpreset();
            }
        }
    }
}
