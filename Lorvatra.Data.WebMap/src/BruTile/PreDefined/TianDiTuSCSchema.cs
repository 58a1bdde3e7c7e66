/*
 * Builds the tile grid used with TianDiTuSCRequest: 256-pixel tiles in EPSG:4490, with origin
 * (-180, 90) and a fixed extent. Sixteen levels numbered 3 to 18 are added. Map and Roads are then
 * cut down to levels 7–17, while Satellite keeps all sixteen.
 */
using System;
using System.Globalization;
using System.Linq;
using BruTile.Web;

namespace BruTile.PreDefined
{
    public class TianDiTuSCSchema : TileSchema
    {
        public TianDiTuSCSchema(TianDiTuSCMapType mapType)
        {
            // Each value is 360/(2^level·256) for its level, matching TianDiTuSchema; for example,
            // level 3 gives 0.17578125. Each entry halves the one before, and the last entries are
            // rounded decimals.
            double[] resParams = { 0.17578125, 0.087890625, 0.0439453125, 0.02197265625, 0.010986328125, 0.0054931640625,
                               0.00274658203125, 0.001373291015625, 0.0006866455078125, 0.00034332275390625, 0.000171661376953125,
                               0.0000858306884765625, 0.0000429153442382813, 0.0000214576721191406, 0.0000107288360595703,
                               0.00000536441802978516};
            int level = 3;
            foreach (var d in resParams)
            {
                Resolutions.Add(level.ToString(), new Resolution { Id = level.ToString(CultureInfo.InvariantCulture), UnitsPerPixel = d });
                level++;
            }

            switch (mapType)
            {
                case TianDiTuSCMapType.Map:
                case TianDiTuSCMapType.Roads:
                    for (int i = Resolutions.Count - 1; i >= 0; i--)
                    {
                        var resolution = Resolutions.ElementAt(i);
                        var lvl = Convert.ToInt32(resolution.Value.Id);
                        // Removes levels 3–6 and 18, which leaves eleven levels from 7 to 17.
                        if (lvl < 7 || lvl > 17)
                        {
                            Resolutions.Remove(Resolutions.ElementAt(i).Key);
                        }
                    }
                    break;
            }

            Height = 256;
            Width = 256;
            YAxis = YAxis.OSM;
            Extent = new Extent(96.8064823, 25.68096106, 109.1252279, 34.75215408);
            OriginX = -180.0;
            OriginY = 90;
            Name = "TianDiTuSCSchema";
            Format = "png";
            Srs = "EPSG:4490";
        }
    }
}
