/*
 * Renders an 80 by 18 pixel preview of a hatch style as a WPF BitmapImage. A DotSpatial
 * HatchPattern in black on white fills and outlines a rectangle, and the finished GDI+ bitmap is
 * converted as PNG through BitmapHelper. Any exception, such as a value that is not a HatchStyle,
 * is swallowed and the result is null; ConvertBack also returns null.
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
    /// 绘制图片
    /// </summary>
    public class HatchStyleToBitmapImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmap = null;
            try
            {
                IHatchPattern pattern = new HatchPattern((HatchStyle)value, Color.Black, Color.White);
                int width = 80;
                int height = 18;
                using (Bitmap image = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // The rectangle is inset one pixel on each side, 1,1 to 79,17, so the
                            // one-pixel outline drawn next lies inside the bitmap.
                            path.AddRectangle(new Rectangle(1, 1, width - 2, height - 2));
                            pattern.FillPath(graphics, path);
                            pattern.DrawPath(graphics, path, 1D);
                        }

                    }
                    bitmap = BitmapHelper.BitmapToBitmapImage(image, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch
            {
            }
            return bitmap;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
