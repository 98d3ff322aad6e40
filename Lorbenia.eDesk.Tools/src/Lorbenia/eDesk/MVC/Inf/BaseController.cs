namespace Lorbenia.eDesk.MVC.Inf
{
    /// <summary>
    /// Kontrolér pohľadu: prevezme model, ktorý pohľad už má, a pohľadu sa ohlási ako jeho kontrolér.
    /// </summary>
    public abstract class BaseController<T>
    {
        protected BaseController(IView<T> view)
        {
            View = view;
            view.Controller = this;
            Model = view.Model;
        }

        public IView<T> View { get; }

        public BaseModel<T> Model { get; set; }
    }
}
