/*
 * Defines the tile grid used for Amap tiles: 256-pixel PNG tiles in EPSG:3857, a TMS y-axis, a
 * fixed origin and extent, and fourteen resolutions keyed by level. The map type passed in changes
 * none of this, because every branch of the switch leaves the schema as it is.
 */
using System.Globalization;

namespace BruTile.PreDefined
{
    /// <summary>
    /// Tile schema for Amap
    /// </summary>
    public class AmapSchema : TileSchema
    {
        public AmapSchema(BruTile.Web.AmapMapType mapType)
        {
            switch (mapType)
            {
                case Web.AmapMapType.Map:
                    break;
                case Web.AmapMapType.Roads:
                    break;
                case Web.AmapMapType.Satellite:
                    break;
                default:
                    break;
            }
            //添加分辨率信息
            double[] resolutionArr = new double[] { 4891.96981024998, 2445.98490512499, 1222.992452562495, 611.49622628138, 305.748113140558, 152.874056570411, 76.4370282850732, 38.2185141425366, 19.1092570712683, 9.55462853563415, 4.77731426794937, 2.388657133974685, 1.1943285668550503, 0.5971642835598172 };
            // Level keys start at 5, so the 14 resolutions get keys 5 to 18. Each value is half
            // the one before it, so each step down a level doubles the detail.
            int index = 5;
            foreach (double resItem in resolutionArr)
            {
                Resolutions.Add(index.ToString(), new Resolution
                {
                    Id = index.ToString(CultureInfo.InvariantCulture),
                    UnitsPerPixel = resItem
                });
                index++;
            }
            Height = 256;
            Width = 256;
            YAxis = YAxis.TMS;
            Extent = new Extent( 8361344.46207676, 1954487.38266822, 15334970.1105222, 7258371.67866895);

            OriginX = -20037786.89303;
            OriginY = 20037827.9464800;
            Name = "AmapSchema";
            Format = "png";
            Srs = "EPSG:3857";
        }
    }
}
