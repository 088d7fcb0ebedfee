/*
 * Dialog view model that gives a list of bind variables to its view, shows the view modally and
 * reports whether the user accepted. VariableTypes exposes the VariableType enum values next to
 * that list.
 */
using Zallevio.Module.Common.Applications.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zallevio.Module.Common.Interface;

namespace App.StrongName
{
    /// <summary>
    /// NonShared, so each import gets its own instance.
    /// </summary>
    [Export(typeof(IVariableBindingsWindow))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class VariableBindingsWindow
        :System.Waf.Applications.ViewModel<IVariableBindingsView>
        ,IVariableBindingsWindow
    {
        [ImportingConstructor]
        public VariableBindingsWindow(IVariableBindingsView view)
            :base(view)
        {

        }

        private List<BindVariable> mVariables;
        public List<BindVariable> Variables
        {
            get
            {
                return mVariables;
            }
            private set
            {
                mVariables = value;
            }
        }

        public bool ShowDialog(object owner, List<BindVariable> aBindVars)
        {
            // The caller's list reference is stored, not copied.
            this.Variables = aBindVars;

            bool? result = this.ViewCore.ShowDialog(owner);
            // Only an explicit false counts as refused, so a null result also returns true.
            return result != false;
        }

        public Array VariableTypes
        {
            get
            {
                // Builds a new array of every VariableType value on each read.
                return Enum.GetValues(typeof(VariableType));
            }
        }
    }
}
