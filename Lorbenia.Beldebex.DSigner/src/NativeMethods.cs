using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigner {
	internal static class NativeMethods {
		/// <summary>
		/// Text poslednej chyby Win32 (GetLastError). Správu dáva Win32Exception, teda bez volania
		/// kernel32 FormatMessage, ktoré pod Mono nie je.
		/// </summary>
		internal static string FormatMessage() {
			return new Win32Exception(Marshal.GetLastWin32Error()).Message;
		}
	}
}
