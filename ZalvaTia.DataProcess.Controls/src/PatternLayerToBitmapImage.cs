/*
 * Converts a bound DotSpatial symbol, stroke or pattern into a PNG BitmapImage for display in WPF,
 * starting from an 80 × 20 pixel canvas. A symbol sets the canvas to its own size. A stroke is
 * drawn as a horizontal line whose thickness sets the height, and a pattern fills the whole
 * canvas. Any other value yields null, and ConvertBack returns null for every input, so the
 * binding works one way only.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace ZalvaTia.DataProcess.Controls
{
    public class PatternLayerToBitmapImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmapImage = null;

            // 设置图片的宽度和高度  
            int width = 80; // 示例宽度  
            int height = 20; // 示例高度

            if (value is ISymbol)
            {
                var symbol = value as ISymbol;
                // The canvas takes the symbol's size rounded up; for example, 12.3 × 8 becomes 13
                // × 8. The symbol is then drawn at scale 1.0.
                width = (int)Math.Ceiling(symbol.Size.Width);
                height = (int)Math.Ceiling(symbol.Size.Height);
                // 创建一个Bitmap对象  
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    // 使用Graphics对象在Bitmap上绘制图形  
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // 使用Draw方法将线条图案绘制到图片上  
                        symbol.Draw(graphics, 1.0);
                    }

                    // 保存图片  
                    bitmapImage = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            else if (value is IStroke stroke)
            {
                // Only cartographic and custom strokes set the height, from their width rounded
                // up, so a width of 2.5 gives 3. Other stroke styles keep a height of 20, and the
                // width stays 80 in every case.
                StrokeStyle strokeStyle = stroke.StrokeStyle;
                switch (strokeStyle)
                {
                    case StrokeStyle.Catographic:
                        ICartographicStroke cartographicStroke = stroke as ICartographicStroke;
                        height = (int)Math.Ceiling(cartographicStroke.Width);
                        break;
                    case StrokeStyle.Custom:
                        ISimpleStroke simpleStroke = stroke as ISimpleStroke;
                        height = (int)Math.Ceiling(simpleStroke.Width);
                        break;
                    default:
                        break;
                }

                // 创建一个Bitmap对象  
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    // 使用Graphics对象在Bitmap上绘制图形  
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // The stroke is drawn along one horizontal line through the vertical
                        // middle, spanning the full bitmap width.
                        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            // 添加水平线  
                            graphicsPath.AddLine(0, height / 2f, width, height / 2f);
                            // With a height of 3, the line runs at y = 1.5 from x = 0 to x = 80,
                            // and the stroke is drawn at scale 1.0.
                            stroke.DrawPath(graphics, graphicsPath, 1.0);
                        }
                    }
                    // 保存图片  
                    bitmapImage = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            else if (value is IPattern pattern)
            {
                // 创建一个Bitmap对象  
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    // 使用Graphics对象在Bitmap上绘制图形  
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            // The path covers the whole 80 × 20 canvas, so the pattern fills it
                            // completely.
                            graphicsPath.AddRectangle(new Rectangle(0, 0, width, height));
                            pattern.DrawPath(graphics, graphicsPath, 1.0);
                        }
                    }
                    // 保存图片  
                    bitmapImage = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
                }
            }

            return bitmapImage;
        }

        /// <summary>
        /// Reverse conversion is not supported; it returns null for any input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

}
