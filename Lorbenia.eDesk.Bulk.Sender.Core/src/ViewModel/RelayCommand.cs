using System;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.Core.ViewModel
{
    /// <summary>
    /// Command
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// A null action is accepted here and only fails when Execute is called.
        /// </summary>
        private Action _executeAction;
        /// <summary>
        /// Starts as an empty delegate, so the handler list is never null even after every
        /// subscriber is removed.
        /// </summary>
        private EventHandler _requestCommandManager = delegate { };

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public RelayCommand(Action action)
        {
            _executeAction = action;
        }

        /// <summary>
        /// Je možné spustit?
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are kept in the private delegate rather than being hooked to
            // CommandManager.
            add => _requestCommandManager += value;
            remove => _requestCommandManager -= value;
        }

        /// <summary>
        /// Je možné spustit?
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // The command is always enabled, whatever the parameter.
            return true;
        }

        /// <summary>
        /// Provede akci.
        /// </summary>
        public void Execute(object parameter)
        {
            // The parameter is ignored.
            _executeAction();
        }
    }

    /// <summary>
    /// Command with parameter
    /// </summary>
    public class RelayCommandParametrized : ICommand
    {
        /// <summary>
        /// The action receives the raw CommandParameter, which may be null.
        /// </summary>
        private Action<object> _executeAction;
        /// <summary>
        /// Starts as an empty delegate, so the handler list is never null.
        /// </summary>
        private EventHandler _requestCommandManager = delegate { };

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public RelayCommandParametrized(Action<object> action)
        {
            _executeAction = action;
        }

        /// <summary>
        /// Je možné spustit?
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => _requestCommandManager += value;
            remove => _requestCommandManager -= value;
        }

        /// <summary>
        /// Je možné spustit?
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // The command is always enabled, whatever the parameter.
            return true;
        }

        /// <summary>
        /// Provede akci.
        /// </summary>
        public void Execute(object parameter)
        {
            // Passes the parameter on unchanged. Any casting is left to the action.
            _executeAction(parameter);
        }
    }
}
