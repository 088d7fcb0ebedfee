/*
 * Wraps a navigation tree node's data with rename, delete and close-connection commands that
 * forward to callbacks supplied by the creator. Delete and close are disabled while the data
 * reports IsWorking. A PropertyChanged subscription on the data re-queries their availability when
 * that flag changes, or when all properties change at once.
 */
using System;
using System.Waf.Foundation;
using Zallevio.Infrastructure.Applications.DataModel;
using System.Waf.Applications;
using System.Windows.Input;
using System.ComponentModel;
using Zallevio.Infrastructure.Interface;

namespace GARREVIA.Infrastructure.Applications.DataModels
{
    public class NavigationNode : Model
    {
        private readonly BaseNavigationNodeData navigationData;

        private readonly ICommand renameCommand;
        private readonly ICommand deleteCommand;
        private readonly ICommand closeConnectionCommand;

        public NavigationNode(BaseNavigationNodeData aNavigationData, Action<ISubNavigationNodeData, string> aDoRename, Action<ISubNavigationNodeData> aDoDelete,
                                Action<ISubNavigationNodeData> aCloseSession)
        {
            navigationData = aNavigationData;
            // The command parameter becomes the new name through ToString, so a null parameter
            // throws. Rename has no availability check and stays enabled while the node is
            // working.
            renameCommand = new DelegateCommand((aNewName) =>
            {
                // Each callback casts the data to ISubNavigationNodeData when it runs, so
                // executing a command on data that lacks that interface throws
                // InvalidCastException.
                aDoRename((ISubNavigationNodeData)NavigationData, aNewName.ToString());
            });

            deleteCommand = new DelegateCommand(() =>
            {
                aDoDelete((ISubNavigationNodeData)NavigationData);
            }, () =>
                {
                    return NavigationData.IsWorking == false;
                });

            closeConnectionCommand = new DelegateCommand(() =>
            {
                aCloseSession((ISubNavigationNodeData)NavigationData);
            }, () =>
                {
                    return NavigationData.IsWorking == false;
                });

            var notifier = aNavigationData as INotifyPropertyChanged;
            if (notifier != null)
            {
                notifier.PropertyChanged += (sender, e) =>
                {
                    // A null or empty property name means every property changed, so it is treated
                    // like an IsWorking change.
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsWorking")
                    {
                        ((DelegateCommand)deleteCommand).RaiseCanExecuteChanged();
                        ((DelegateCommand)closeConnectionCommand).RaiseCanExecuteChanged();
                    }
                };
            }
        }

        public BaseNavigationNodeData NavigationData
        {
            get
            {
                return navigationData;
            }
        }

        public ICommand RenameCommand
        {
            get
            {
                return renameCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return closeConnectionCommand;
            }
        }
    }
}
