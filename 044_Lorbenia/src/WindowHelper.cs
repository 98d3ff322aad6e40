using System.Windows.Controls;
using App.Certificates;

public static class WindowHelper
{
    /// <summary>
    /// Must be assigned before UpdateView or ShowControl, or those calls throw
    /// NullReferenceException.
    /// </summary>
    public static MainWindow window;

    public static void UpdateView(bool refreshFlexibleControl)
    {
        // qg runs only on request and always before wy.
        if (refreshFlexibleControl)
            window.qg();

        window.wy();
    }

    public static void ShowControl(UserControl uc)
    {
        window.qf(uc);
    }
}
