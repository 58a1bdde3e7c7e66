using System.Drawing;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// A package seen by the data sets: its metadata and the tiles drawn for an extent.
    /// </summary>
    public interface IDsVelritix : IBaseVelritix
    {
        Bitmap GetBitmap(DotSpatial.Data.Extent extent, Rectangle rect);
    }
}
