namespace Lorbenia.Beldebex.DViewerXades.Utils {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateVisualizationsCompletedEventHandler(object sender, UpdateVisualizationsCompletedEventArgs e);
}
