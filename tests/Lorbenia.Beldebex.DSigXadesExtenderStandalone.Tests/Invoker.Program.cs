public sealed partial class Invoker
{
    /// <summary>
    /// Executable that the test fixture starts as a separate process.
    /// </summary>
    const string Exe = "Lorbenia.Beldebex.DSigXadesExtenderStandalone.exe";
}
