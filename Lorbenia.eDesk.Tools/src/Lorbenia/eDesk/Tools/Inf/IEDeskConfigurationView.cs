/*
 * Contract for a configuration view that shows a model and triggers loading and saving.
 */
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Models;

namespace Lorbenia.eDesk.Tools.Inf
{
    public interface IEDeskConfigurationView
    {
        void ShowConfiguration(EDeskConfigurationModel model);

        void LoadConfiguration();

        void SaveConfiguration();
    }
}
