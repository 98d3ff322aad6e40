namespace Lorbenia.eDesk.MVC.Inf
{
    /// <summary>
    /// Stav modelu, podľa ktorého pohľad povoľuje alebo zakazuje úpravy.
    /// </summary>
    public enum StateMode
    {
        State_Na,
        State_New,
        State_Edit,
        View,
        SingleItemView,
        Default
    }
}
