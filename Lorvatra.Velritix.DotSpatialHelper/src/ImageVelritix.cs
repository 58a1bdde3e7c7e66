using DotSpatial.Data;
using System.Data.SQLite;
using System.Drawing.Imaging;
namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Tile image file type; all behaviour comes from DsVelritix.
    /// </summary>
    public class ImageVelritix : DsVelritix, IImageVelritix
    {
        public ImageVelritix(string fileName)
            : base(fileName)
        {

        }
    }
}
