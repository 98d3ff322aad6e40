using System.CodeDom.Compiler;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateVisualizationsCompletedEventHandler(object sender, UpdateVisualizationsCompletedEventArgs e);
}
