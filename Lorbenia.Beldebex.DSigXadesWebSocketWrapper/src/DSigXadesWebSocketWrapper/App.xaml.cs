using System.Windows;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
