using System.Linq;
using static Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools;

namespace Lorbenia.Beldebex.DViewerCore.WPF
{
    public partial class HomePage
    {
        private sealed partial class MenuBuildState
        {
            /// <summary>
            /// Whether a visualizer has the format of the one at MenuIndex.
            /// </summary>
            public bool HasMenuIndexFormat(VisualizationResult visualizer)
            {
                return visualizer.Format == SignedItem.GetVisualizers()[MenuIndex].Format;
            }
        }

        private sealed partial class VisualizerRequest
        {
            /// <summary>
            /// Whether a visualizer is the requested one: its format and its destination (the file
            /// name of the menu item's tag).
            /// </summary>
            public bool IsRequested(VisualizationResult visualizer)
            {
                return visualizer.Format == VisualizerKind && (visualizer.Destination ?? string.Empty) == (FileName ?? string.Empty);
            }
        }
    }
}
