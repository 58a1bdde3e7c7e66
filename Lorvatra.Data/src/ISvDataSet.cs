using System.Drawing;

using DotSpatial.Data;
using DotSpatial.Projections;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Data
{
    public interface ISvDataSet : IDataSet
    {
        /// <summary>
        /// Layer transformation.
        /// </summary>
        IDsVelritix Velritix { get; set; }
        /// <summary>
        /// Project name is carried alongside the display transformation held in Velritix.
        /// </summary>
        string ProjectName { get; set; }

        /// <returns>For point will be null.</returns>
        Bitmap GetBitmap(Extent envelope, Size size);
        /// <summary>
        /// Renders the given map extent into a bitmap sized by the window; point data yields null.
        /// </summary>
        Bitmap GetBitmap(Extent envelope, Rectangle window);
    }
}
