/*
 * Turns a bound bool into one of two values of type T that a derived class passes to the
 * constructor, and swaps them when NeedReverse is true; each derived class supplies its own
 * ConvertBack.
 */
using System;
using System.Windows;
using System.Windows.Data;


namespace Zallevio.ControlLibrary.Common.Converters
{
	/// <summary>
	/// Convert bool to anything by definition
	/// </summary>
	public abstract class BoolToSomethingConverter<T> : DependencyObject, IValueConverter
	{
		private T mValueForTrue = default(T);
		private T mValueForFalse = default(T);

		/// <summary>
		/// Registered as a dependency property with default false, so XAML can set or bind it;
		/// Convert reads it on every call.
		/// </summary>
		public static readonly DependencyProperty NeedReverseProperty =
			DependencyProperty.Register("NeedReverse", typeof(bool), typeof(BoolToSomethingConverter<T>), new PropertyMetadata(false));
		

		public BoolToSomethingConverter(T aValueForTrue, T aValueForFalse)
		{
			mValueForTrue = aValueForTrue;
			mValueForFalse = aValueForFalse;
		}

		#region Property
		public bool NeedReverse
		{
			get
			{
				return (bool)GetValue(NeedReverseProperty);
			}
			set
			{
				SetValue(NeedReverseProperty, value);
			}
		} 
		#endregion

		#region IValueConverter Members

		public object Convert(object value,
							Type targetType,
							object parameter,
							System.Globalization.CultureInfo culture)
		{
			// Unboxes directly, so a null or non-bool value throws instead of picking a value.
			bool bValue = (bool)value;

			if (NeedReverse == false)
			{
				return bValue ? mValueForTrue : mValueForFalse;
			}
			else
			{
				// Reversed mapping: true returns mValueForFalse.
				return bValue ? mValueForFalse : mValueForTrue;
			}
		}

		public abstract object ConvertBack(object value,
							Type targetType,
							object parameter,
							System.Globalization.CultureInfo culture);

		#endregion
	}
}
