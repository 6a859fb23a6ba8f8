using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace VMCommanding
{
    /// <summary>
    /// An ICommandSink that keeps a CanExecute predicate and an Execute action per command. View
    /// models register their commands here and pass the ICommandSink calls on to it.
    /// </summary>
    public class CommandSink : ICommandSink
    {
        private readonly Dictionary<ICommand, Predicate<object>> _canExecute = new Dictionary<ICommand, Predicate<object>>();
        private readonly Dictionary<ICommand, Action<object>> _execute = new Dictionary<ICommand, Action<object>>();

        /// <summary>
        /// Registers the handlers of a command, replacing any registered before.
        /// </summary>
        public void RegisterCommand(ICommand command, Predicate<object> canExecute, Action<object> execute)
        {
            if (command == null) { throw new ArgumentNullException("command"); }
            if (canExecute == null) { throw new ArgumentNullException("canExecute"); }
            if (execute == null) { throw new ArgumentNullException("execute"); }

            _canExecute[command] = canExecute;
            _execute[command] = execute;
        }

        public void UnregisterCommand(ICommand command)
        {
            if (command == null) { throw new ArgumentNullException("command"); }

            _canExecute.Remove(command);
            _execute.Remove(command);
        }

        public virtual bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            Predicate<object> canExecute = null;
            handled = command != null && _canExecute.TryGetValue(command, out canExecute);
            return handled && canExecute(parameter);
        }

        public virtual void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            Action<object> execute = null;
            handled = command != null && _execute.TryGetValue(command, out execute);
            if (handled)
            {
                execute(parameter);
            }
        }
    }
}
