using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ViewModels
{
	//converts a non-null value to visible and null to hidden
	public class BoolToVisibilityConverter : System.Windows.Data.IValueConverter
	{
		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			//if value is not null then visible else hidden.
			return value != null ? Visibility.Visible : Visibility.Hidden;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{ return null; }
		#endregion
	}
}
