/*
 * Draws a preview of a DotSpatial line decoration as an 80 by 20 pixel WPF BitmapImage. A
 * horizontal path across the image goes to the decoration's Draw at scale 1, and the bitmap is
 * converted as PNG through BitmapHelper. With no try block, a bad value throws to the binding;
 * ConvertBack returns null.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 格式转图片
    /// </summary>
    public class LineDecorationToBitmapImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmap = null;
            // A value of another type fails this cast; a null passes it and then fails at Draw.
            ILineDecoration decoration = (ILineDecoration)value;

            int width = 80;
            // The line runs across the full 80-pixel width through the middle of a 20-pixel
            // image, so the decoration's symbols have room above and below it.
            int height = 20;
            using (Bitmap image = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        // Integer division puts the line at y = 10, running from (0, 10) to (80,
                        // 10).
                        path.AddLine(0, height / 2, width, height / 2);
                        decoration.Draw(graphics, path, 1D);
                    }

                }
                bitmap = BitmapHelper.BitmapToBitmapImage(image, System.Drawing.Imaging.ImageFormat.Png);
            }
            return bitmap;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
