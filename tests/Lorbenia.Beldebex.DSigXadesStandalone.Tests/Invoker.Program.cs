public sealed partial class Invoker
{
    /// <summary>
    /// Name of the program file the Invoker fixture starts.
    /// </summary>
    const string Exe = "Lorbenia.Beldebex.DSigXadesStandalone.exe";
}
