// Stand-in for the Dae.ToolDev.Framework MVVM library, which can't be had: only the members that
// the view models call, written from their calls.
using System;
using System.Windows.Input;

namespace Dae.ToolDev.Framework
{
    /// <summary>
    /// A command that runs the given action, so that XAML's Command bindings can call view model
    /// methods. It can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
