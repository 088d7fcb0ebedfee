/*
 * Turns a bound numeric value into a Thickness on the side chosen by Dock, and works inline in
 * XAML as a markup extension. Top and Bottom also get a fixed 30 on one other side.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.LayoutControl;

namespace App.Detection
{
    internal class DockThicknessConverter : MarkupExtension, IValueConverter
	{
		public Dock Dock { get; set; }

		public object Convert(
			object value, Type targetType, object parameter, CultureInfo culture)
		{
			if( value == null || value == DependencyProperty.UnsetValue)
			{
				return new Thickness(0);
			}

			// The value must be a boxed double, or the cast throws. For example, 20 gives 30 - 10
			// = 20, and 60 gives 0.
			double dMargin = 30-( (double) value / 2);
			
			switch (Dock)
			{
				case Dock.Left:
					return new Thickness(0, 0, dMargin, 0);
				
				case Dock.Top:
					return new Thickness(0, 0, 30, dMargin);
				
				case Dock.Right:
					return new Thickness(dMargin, 0, 0, 0);
				
				case Dock.Bottom:
					return new Thickness(30, dMargin, 0, 0);
				
				default:
					return new Thickness(0);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returning the instance lets XAML use the converter inline, without declaring it as a
		/// resource.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}

}
