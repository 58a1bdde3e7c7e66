using GeoAPI.Geometries;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Lorvatra.Data.WebMap
{
    /// <summary>
    /// Base for map sources. Subclasses override GetBitmap, and ToString shows Name.
    /// </summary>
    public class ServiceProvider
    {
        /// <summary>
        /// A null name is rejected because ToString returns it.
        /// </summary>
        public ServiceProvider(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }
        /// <summary>
        /// By default it is false, unless it is overwritten by sub-classes.
        /// </summary>
        public virtual bool NeedConfigure
        {
            get;
            protected set;
        }
        /// <summary>
        /// By default, this is null. If the method is overwritten by sub-class, 
        /// this returns a method to bring up a configure window.
        /// </summary>
        public Func<bool> Configure
        {
            get;
            protected set;
        }

        /// <summary>
        /// The base implementation always returns null, so callers must handle a missing image.
        /// </summary>
        public virtual Bitmap GetBitmap(int x, int y, Envelope envelope, int zoom)
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Renders the exception message as black text wrapped inside a width by height image, and
        /// both must be positive. The drawing bitmap is disposed on exit, so the caller gets a
        /// separate bitmap decoded from its PNG encoding, whose stream stays open with it as GDI+
        /// requires.
        /// </summary>
        protected static Bitmap ExceptionToBitmap(Exception ex, int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericSansSerif, 14))
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    g.DrawString(ex.Message, font, brush, new RectangleF(0, 0, width, height));
                }
                MemoryStream memoryStream = new MemoryStream();
                bitmap.Save(memoryStream, ImageFormat.Png);
                return new Bitmap(memoryStream);
            }
        }
    }
}
