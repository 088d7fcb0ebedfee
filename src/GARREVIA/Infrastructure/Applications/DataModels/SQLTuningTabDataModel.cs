/*
 * Holds, for one tab, its content view, its toolbar commands and its navigation node. It also
 * keeps the node's close command, which is read once when the model is built. Every member is
 * read-only after construction.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Waf.Applications;
using Zallevio.Infrastructure.Interface;

namespace GARREVIA.Infrastructure.Applications.DataModels
{
    public class SQLTuningTabDataModel
    {
        private readonly NavigationNode mNavigationNode;
        private readonly IView mContentView;
        private readonly IReadOnlyList<ToolBarCommand> mToolBarSource;
        private readonly ICommand mCloseCommand;

        public SQLTuningTabDataModel(IView aContentView, IReadOnlyList<ToolBarCommand> aToolBarSource, NavigationNode aNavigationNode)
        {
            mContentView = aContentView;
            mToolBarSource = aToolBarSource;
            mNavigationNode = aNavigationNode;
            // The command is read from the node only at this point, so the tab keeps that same
            // command instance. A null node throws NullReferenceException here.
            mCloseCommand = aNavigationNode.CloseCommand;
        }

        public NavigationNode NavigationNode
        {
            get { return mNavigationNode; }
        }

        public IView ContentView
        {
            get { return mContentView; }
        }

        public IReadOnlyList<ToolBarCommand> ToolBarSource
        {
            get { return mToolBarSource; }
        }

        public ICommand CloseCommand
        {
            get { return mCloseCommand; }
        }
    }
}
