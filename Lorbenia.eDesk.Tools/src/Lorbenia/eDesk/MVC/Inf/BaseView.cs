using System.Windows.Forms;

namespace Lorbenia.eDesk.MVC.Inf
{
    /// <summary>
    /// Pohľad (UserControl) s kontrolérom a modelom.
    /// </summary>
    public class BaseView<T> : UserControl, IView<T>
    {
        public BaseController<T> Controller { get; set; }

        public BaseModel<T> Model { get; set; }

        /// <summary>
        /// Či sa pohľad môže zatvoriť (pohľad sa môže opýtať na zahodenie zmien).
        /// </summary>
        public virtual bool CanBeClosed()
        {
            return true;
        }
    }
}
