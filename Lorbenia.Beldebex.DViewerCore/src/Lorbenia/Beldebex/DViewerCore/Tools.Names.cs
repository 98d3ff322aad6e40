namespace Lorbenia.Beldebex.DViewerCore
{
    public static partial class Tools
    {
        /// <summary>
        /// Opens the content-type address that ResolveDataObjectDetails appends to an attachment
        /// name ("name (http://…)").
        /// </summary>
        private const string ATTACHMENT_SEPARATOR = " (";
    }
}
