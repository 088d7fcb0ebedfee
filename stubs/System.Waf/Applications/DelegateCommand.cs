// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.Windows.Input;

namespace System.Waf.Applications
{
    /// <summary>A command that runs a delegate; CanExecuteChanged is raised by RaiseCanExecuteChanged.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public DelegateCommand(Action execute) : this(execute, null) { }

        public DelegateCommand(Action<object> execute) : this(execute, null) { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
            : this(execute == null ? null : new Action<object>(p => execute()),
                   canExecute == null ? null : new Func<object, bool>(p => canExecute()))
        {
        }

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) { execute(parameter); }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
