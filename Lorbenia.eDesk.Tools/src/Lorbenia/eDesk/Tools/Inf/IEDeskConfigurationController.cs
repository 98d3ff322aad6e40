/*
 * Contract for configuration controllers: load from a file path, save, validate, and delete an
 * entry by sender ID.
 */
using Lorbenia.eDesk.Tools.Dol;

namespace Lorbenia.eDesk.Tools.Inf
{
    public interface IEDeskConfigurationController
    {
        EDeskConfiguration LoadCurrentConfiguration(string filePath); 

        bool SaveConfiguration();

        bool ValidateConfiguration(EDeskConfiguration configuration);

        void DeleteConfiguration(string senderID);
    }
}
