/*
 * A Binding whose write-only AncestorType setter installs a FindAncestor RelativeSource for that
 * type, so path and ancestor fit one markup expression.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Extensions
{
    public class RelativeBinding : Binding
    {
        public RelativeBinding(string path)
            : base(path)
        {
        }

        public Type AncestorType
        {
            set =>
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = value
                };
        }
    }
}
