/*
 * A WPF value converter that turns a DashStyle into a 120×20 preview picture for a list or combo
 * item. A 4-pixel black DotSpatial stroke set to that style is drawn along the middle of a GDI+
 * bitmap, and BitmapHelper converts the result to a BitmapImage through PNG. Any exception,
 * including a value that is not a DashStyle, yields null instead of an image. ConvertBack always
 * returns null.
 */
namespace ZalvaTia.DataProcess.Controls
{
    #region using
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Drawing;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Interop;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using DotSpatial.Symbology;
    using Lorvatra;

    #endregion

    /// <summary>
    /// DashStyleToBitmapImage
    /// </summary>
    public class DashStyleToBitmapImage : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage bmpImg = null;
            try
            {
                // Unboxing a null or a non-DashStyle value throws here and is caught below, so the
                // binding receives null.
                DashStyle dashStyle = (DashStyle)value;

                ISimpleStroke middleStroke = new SimpleStroke(4, Color.Black);
                middleStroke.DashStyle = dashStyle;

                int width = 120;
                int height = 20;
                using (var backBitmap = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(backBitmap))
                    {
                        using (GraphicsPath centergh = new GraphicsPath())
                        {
                            // y = 10 is the vertical middle of the 20-pixel bitmap, and the line
                            // spans the full 120-pixel width.
                            centergh.AddLine(0, 10, width, 10);
                            middleStroke.DrawPath(graphics, centergh, 1);
                        }
                    }
                    // Converted while still inside the using, before the GDI+ bitmap is disposed.
                    bmpImg = BitmapHelper.BitmapToBitmapImage(backBitmap, ImageFormat.Png);
                }
            }
            catch (Exception)
            {
                bmpImg = null;
            }
            return bmpImg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
