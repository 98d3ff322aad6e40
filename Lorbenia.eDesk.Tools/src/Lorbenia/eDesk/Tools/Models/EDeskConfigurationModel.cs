using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Dol;

namespace Lorbenia.eDesk.Tools.Models
{
    /// <summary>
    /// Data holds the EDeskConfiguration that the views edit.
    /// </summary>
    public class EDeskConfigurationModel : BaseModel<EDeskConfiguration>
    {
    }
}
