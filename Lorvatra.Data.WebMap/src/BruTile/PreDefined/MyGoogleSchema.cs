/*
 * Defines the tile grid behind the Google sources: 256-pixel PNG tiles in EPSG:3857 with a TMS
 * y-axis and seventeen resolutions, each half the one before. It reaches one level deeper than the
 * other predefined schemas.
 */
using System.Globalization;

namespace BruTile.PreDefined
{
    /// <summary>
    /// Tile schema for Google Maps
    /// </summary>
    public class MyGoogleSchema : TileSchema
    {
        public MyGoogleSchema()
        {
            //添加分辨率信息
            double[] resolutionArr = new double[] { 19567.87924099992, 9783.93962049996, 4891.96981024998, 2445.98490512499, 1222.992452562495, 611.49622628138, 305.748113140558, 152.874056570411, 76.4370282850732, 38.2185141425366, 19.1092570712683, 9.55462853563415, 4.77731426794937, 2.388657133974685, 1.1943285668550503, 0.5971642835598172, 0.29858214164761665 };

            // Keys run from 3 to 19. TileManager takes the smallest and largest key as its level
            // range, so this schema allows level 19 where the others stop at 18.
            int index = 3;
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

            Extent = new Extent(-22041257.77387800, -32673939.6727517000, 22041257.7738780000, 20851350.0432886000);

            OriginX = -20037782.84865;
            OriginY = 20037826.7021000000;
            Name = "GoogleSchema";
            Format = "png";
            Srs = "EPSG:3857";
        }
    }
}
