namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converter of RGBCurve's line bindings. RGBCurve draws each curve from the bridge's string
    /// when the binding updates, so the string is handed on as it is; null becomes "none", the
    /// default of those properties.
    /// </summary>
    public class PointsToCurveLineConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ?? "none";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
