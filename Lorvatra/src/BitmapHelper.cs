/*
 * Converts a GDI+ Bitmap into a frozen WPF BitmapImage by encoding it into a memory stream and
 * decoding it back, using PNG unless another format is given.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Lorvatra
{
    /// <summary>
    /// 位图转换
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// Bitmap转为WPF的BitmapImage，格式为空时用Png
        /// </summary>
        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap, ImageFormat format = null)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, format ?? ImageFormat.Png);
                // Rewinds after Save, or the decoder would start reading at the end of the stream.
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the image stays usable after
                // the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
