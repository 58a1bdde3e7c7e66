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
        /// <summary>
        /// Unlike the hatch preview, there is no catch here, so a value that is not an
        /// ILineDecoration throws an InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmap = null;
            ILineDecoration decoration = (ILineDecoration)value;

            int width = 80;
            // The image is only one pixel tall, and the line runs along y = 0 across the full
            // 80-pixel width; anything the decoration draws off that row is clipped.
            int height = 1;
            using (Bitmap image = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddLine(0, 0, 80, 0);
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
