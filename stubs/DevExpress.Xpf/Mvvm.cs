// Stand-in for DevExpress WPF, written from the program's calls: the MVVM delegate commands.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>A command that runs an action; CanExecute asks the function, re-asked when WPF requeries.</summary>
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> execute;
        readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(T parameter) { return canExecute == null || canExecute(parameter); }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                execute(parameter);
        }

        bool ICommand.CanExecute(object parameter) { return CanExecute(Convert(parameter)); }
        void ICommand.Execute(object parameter) { Execute(Convert(parameter)); }

        static T Convert(object parameter) { return parameter is T value ? value : default(T); }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : base(p => execute(), canExecute == null ? (Func<object, bool>)null : p => canExecute())
        {
        }
    }
}
