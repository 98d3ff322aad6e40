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
        // ApplyHomeConfiguration runs only on request and always before ShowHome.
        if (refreshFlexibleControl)
            window.ApplyHomeConfiguration();

        window.ShowHome();
    }

    public static void ShowControl(UserControl uc)
    {
        window.NavigateTo(uc);
    }
}
