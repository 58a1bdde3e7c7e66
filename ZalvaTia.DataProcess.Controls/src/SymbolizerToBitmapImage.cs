/*
 * Converts a bound feature symbolizer into an 80 × 20 PNG BitmapImage. The symbolizer is drawn
 * across the full canvas, with none of the margins or centring that the view model's preview
 * applies.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System;
using System.Drawing;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ZalvaTia.DataProcess.Controls
{
    public class SymbolizerToBitmapImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmapImage = null;

            // The value is cast directly, so a bound object that is not an IFeatureSymbolizer
            // throws InvalidCastException.
            IFeatureSymbolizer symbolizer = (IFeatureSymbolizer)value;

            // 设置图片的宽度和高度  
            var width = 80; // 示例宽度  
            var height = 20; // 示例高度

            // 创建一个Bitmap对象  
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    symbolizer.Draw(graphics, new System.Drawing.Rectangle(0, 0, width, height));
                }

                // 保存图片  
                bitmapImage = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
            }

            return bitmapImage;
        }

        /// <summary>
        /// One-way only: returns null for any input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

}
