using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Dol;

namespace Lorbenia.eDesk.Tools.Views.BaseNonGenericViews
{
    /// <summary>
    /// Negenerický základ pohľadov konfigurácie (dizajnér WinForms nevie otvoriť generický typ).
    /// </summary>
    public class EDeskConfigurationBaseView : BaseView<EDeskConfiguration>
    {
    }
}
