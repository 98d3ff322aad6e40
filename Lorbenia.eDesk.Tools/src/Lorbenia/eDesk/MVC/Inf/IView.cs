namespace Lorbenia.eDesk.MVC.Inf
{
    /// <summary>
    /// Pohľad, ktorý riadi kontrolér BaseController&lt;T&gt;.
    /// </summary>
    public interface IView<T>
    {
        BaseController<T> Controller { get; set; }

        BaseModel<T> Model { get; set; }
    }
}
