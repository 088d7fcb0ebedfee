/*
 * Provides attached properties that give a TextBlock a tooltip only while its text is wider than
 * its rendered width. Turning AutoTooltip on adds ellipsis trimming if there was none, runs the
 * width check once, and binds ChangedText to the block's own Text. It also subscribes to
 * SizeChanged, so both text edits and resizes repeat the check. The tooltip shows CustomTooltip
 * when that is non-null and the text itself otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zallevio.Common.Presentation.Utils
{
    public class TextBlockUtils
    {
        /// <summary>
        /// This property is a binding target whose change callback re-runs the width check each
        /// time the bound Text changes.
        /// </summary>
        protected static readonly DependencyProperty ChangedTextProperty =
            DependencyProperty.RegisterAttached("ChangedText", typeof(string),typeof(TextBlockUtils), new PropertyMetadata(string.Empty, OnTextChanged));

        public static readonly DependencyProperty CustomTooltipProperty =
            DependencyProperty.RegisterAttached("CustomTooltip", typeof(string), typeof(TextBlockUtils), new PropertyMetadata(null));

        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockUtils), new PropertyMetadata(false, OnAutoTooltipChanged));

        private static string GetChangedText(DependencyObject obj)
        {
            return (string)obj.GetValue(ChangedTextProperty);
        }

        private static void SetChangedText(DependencyObject obj, string value)
        {
            obj.SetValue(ChangedTextProperty, value);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // ChangedText is bound only in OnAutoTooltipChanged, after that method has confirmed
            // the target is a TextBlock.
            OnSizeChanged(d as TextBlock);
        }
        
        public static string GetCustomTooltip(DependencyObject obj)
        {
            return (string)obj.GetValue(CustomTooltipProperty);
        }

        public static void SetCustomTooltip(DependencyObject obj, string value)
        {
            obj.SetValue(CustomTooltipProperty, value);
        }

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        private static void OnAutoTooltipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            
            // NewValue is a boxed bool, so Equals compares values rather than references.
            if (e.NewValue.Equals(true))
            {
                // An existing trimming mode is kept. Ellipsis is set only when text would
                // otherwise overflow untrimmed.
                if (textBlock.TextTrimming == TextTrimming.None)
                {
                    textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                }

                OnSizeChanged(textBlock);
                // To check if the text has been changed
                textBlock.SetBinding(ChangedTextProperty, new Binding("Text")
                                                              {
                                                                  RelativeSource = new RelativeSource
                                                                                   {
                                                                                       Mode = RelativeSourceMode.Self
                                                                                   }
                                                              });
                textBlock.SizeChanged += TextBlockSizeChanged;
            }
            else
            {
                // Turning the property off removes only the resize handler. The ChangedText
                // binding and any current tooltip stay in place.
                textBlock.SizeChanged -= TextBlockSizeChanged;
            }
        }

        private static void TextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnSizeChanged(sender as TextBlock);
        }

        private static void OnSizeChanged(TextBlock textBlock)
        {
            // Measuring against unbounded space gives the width the whole text needs. For example,
            // if the text needs 180 px but ActualWidth is 120, then 120 < 180 and the tooltip is
            // set.
            textBlock.Measure(new Size(double.MaxValue, double.MaxValue));

            var desiredWidth = textBlock.DesiredSize.Width;

            if (textBlock.ActualWidth < desiredWidth)
            {
                //Text isnt visible, show tool tip
                string toolTip = (GetCustomTooltip(textBlock) != null) ? GetCustomTooltip(textBlock) : textBlock.Text;
                ToolTipService.SetToolTip(textBlock, toolTip);
            }
            else
            {
                //remove tool tip
                ToolTipService.SetToolTip(textBlock, null);
            }
        }       
    }
}
