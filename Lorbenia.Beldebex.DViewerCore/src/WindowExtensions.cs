/// <summary>
/// Adds extension methods that clear the minimize or maximize button bit in a WPF window's native
/// style. Each one reads the style with GetWindowLong and writes it back with SetWindowLong.
/// </summary>
internal static class WindowExtensions {
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
    private static extern int GetWindowLong(System.IntPtr handle, int index);
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    private static extern int SetWindowLong(System.IntPtr handle, int index, int value);
    internal static void HideMinimizeBox(this System.Windows.Window window) {
        // The handle comes from WindowInteropHelper, so the native window must already exist, as
        // it does once SourceInitialized has fired; before that Handle is zero.
        System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(window).Handle;
        // -16 is GWL_STYLE. The mask -131073 equals ~0x20000, so it clears WS_MINIMIZEBOX and
        // keeps every other style bit.
        int style = GetWindowLong(handle, -16);
        SetWindowLong(handle, -16, style & -131073);
    }
    internal static void HideMaximizeBox(this System.Windows.Window window) {
        System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(window).Handle;
        int style = GetWindowLong(handle, -16);
        // -65537 equals ~0x10000, which clears WS_MAXIMIZEBOX and leaves the rest of the style
        // unchanged.
        SetWindowLong(handle, -16, style & -65537);
    }
}
