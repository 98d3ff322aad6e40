/*
 * Declares a contract for controls that expose read-only header text.
 */
namespace Lorbenia.Beldebex.DViewerCore
{
    internal interface IControl
    {
        string HeaderText { get; }
    }
}
