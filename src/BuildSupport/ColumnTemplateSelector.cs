namespace BuildSupport
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The column template selector.
    /// </summary>
    internal class ColumnTemplateSelector : DataTemplateSelector
    {
        #region Private Fields

        /// <summary>
        /// The column cell template.
        /// </summary>
        private DataTemplate columnCellTemplate;

        /// <summary>
        /// The time span column cell template.
        /// </summary>
        private DataTemplate timeSpanColumnCellTemplate;

        /// <summary>
        /// The column with color bar cell template.
        /// </summary>
        private DataTemplate columnWithColorBarCellTemplate;

        /// <summary>
        /// The time span column with color cell template.
        /// </summary>
        private DataTemplate timeSpanColulmnCellTemplateWithMiniTime;

        /// <summary>
        /// The time span column with mark cell template.
        /// </summary>
        private DataTemplate timeSpanColumnCellTemplateWithMark;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the column cell template.
        /// </summary>
        public DataTemplate ColumnCellTemplate
        {
            // Each template is a plain settable property so XAML can assign it on the selector's
            // declaration; unassigned ones stay null.
            set
            {
                this.columnCellTemplate = value;
            }

            get
            {
                return this.columnCellTemplate;
            }
        }

        /// <summary>
        /// Gets or sets the time span column cell template.
        /// </summary>
        public DataTemplate TimeSpanColumnCellTemplate
        {
            set
            {
                this.timeSpanColumnCellTemplate = value;
            }

            get
            {
                return this.timeSpanColumnCellTemplate;
            }
        }

        /// <summary>
        /// The setter and getter only store and return the field; the template is neither validated
        /// nor copied.
        /// </summary>
        public DataTemplate ColumnWithColorBarCellTemplate
        {
            set
            {
                this.columnWithColorBarCellTemplate = value;
            }

            get
            {
                return this.columnWithColorBarCellTemplate;
            }
        }

        /// <summary>
        /// This property is backed by timeSpanColulmnCellTemplateWithMiniTime, so both names refer
        /// to the same template.
        /// </summary>
        public DataTemplate TimeSpanColumnWithColorCellTemplate
        {
            set
            {
                this.timeSpanColulmnCellTemplateWithMiniTime = value;
            }

            get
            {
                return this.timeSpanColulmnCellTemplateWithMiniTime;
            }
        }

        /// <summary>
        /// Setting a template after the selector is in use only changes what later reads of this
        /// property return.
        /// </summary>
        public DataTemplate TimeSpanColumnWithMarkCellTemplate
        {
            set
            {
                this.timeSpanColumnCellTemplateWithMark = value;
            }

            get
            {
                return this.timeSpanColumnCellTemplateWithMark;
            }
        }
        #endregion Public Properties
    }
}
