using System.Windows.Input;

namespace VMCommanding
{
    /// <summary>
    /// An object that can answer and run routed commands on behalf of a view, usually its view
    /// model. <paramref name="handled"/> tells the caller whether the sink knows the command.
    /// </summary>
    public interface ICommandSink
    {
        bool CanExecuteCommand(ICommand command, object parameter, out bool handled);

        void ExecuteCommand(ICommand command, object parameter, out bool handled);
    }
}
