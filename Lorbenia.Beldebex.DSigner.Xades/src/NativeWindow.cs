/*
 * Imports Win32 functions for reading window and thread ids, joining thread input, and raising,
 * showing or focusing a window.
 */
using System;
using System.Runtime.InteropServices;

internal static class NativeWindow
{
	/// <summary>
	/// ProcessId is a raw pointer so callers can pass zero when only the returned thread id is
	/// wanted.
	/// </summary>
	[DllImport("user32.dll", SetLastError = false)]
	public static extern uint GetWindowThreadProcessId(nint hWnd, nint ProcessId);

	[DllImport("kernel32.dll")]
	public static extern uint GetCurrentThreadId();

	[DllImport("user32.dll")]
	public static extern nint GetForegroundWindow();

	[DllImport("user32.dll")]
	public static extern bool SetForegroundWindow(nint hWnd);

	/// <summary>
	/// Passing fAttach true joins the two threads' input processing; a matching call with false
	/// detaches them.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

	[DllImport("user32.dll", SetLastError = true)]
	public static extern bool BringWindowToTop(nint hWnd);

	[DllImport("user32.dll")]
	public static extern bool ShowWindow(nint hWnd, uint nCmdShow);
}
