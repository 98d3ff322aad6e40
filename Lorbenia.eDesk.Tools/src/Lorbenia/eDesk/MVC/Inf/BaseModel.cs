using System;

namespace Lorbenia.eDesk.MVC.Inf
{
    /// <summary>
    /// Model, ktorý zdieľajú kontrolér a pohľad: údaje a stav; zmena stavu ohlási StateChanged.
    /// </summary>
    public class BaseModel<T>
    {
        private StateMode _state = StateMode.State_Na;

        public T Data { get; set; }

        public StateMode State
        {
            get { return _state; }
            set
            {
                _state = value;
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler StateChanged;
    }
}
