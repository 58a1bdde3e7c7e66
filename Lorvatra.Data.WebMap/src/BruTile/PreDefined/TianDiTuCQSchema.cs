/*
 * Builds the tile grid used with TianDiTuCQRequest: 256-pixel square tiles in EPSG:4490, with
 * origin (-180, 90) and a fixed extent. Twelve resolution levels numbered 6 to 17 are added first.
 * The constructor then removes the levels that the chosen map type does not offer, so Map and
 * Roads keep 7–17, DEM keeps 7–13 and Satellite keeps all twelve.
 */
using System;
using System.Globalization;
using System.Linq;
using BruTile.Web;

namespace BruTile.PreDefined
{
    public class TianDiTuCQSchema : TileSchema
    {
        public TianDiTuCQSchema(TianDiTuCQMapType mapType)
        {
            // Each entry is half the one before it. The first entry, for level 6, equals
            // 360/(2^7·256), so these level numbers run one below TianDiTuSchema's for the same
            // resolution.
            double[] resParams = { 0.010986328125000003, 0.005493164062500002, 0.002746582031250001, 0.0013732910156250004,
                                    0.0006866455078125002, 0.0003433227539062501, 0.00017166137695312505, 0.00008583068847656253,
                                    0.000042915344238281264, 0.000021457672119140632, 0.000010728836059570316, 0.000005364418029785158 };
            int levelNumber = 6;
            for (int i = 0; i < resParams.Length; i++, levelNumber++)
            {
                // The key and the Id hold the same level number, so the Convert.ToInt32 calls
                // below get the level back from the Id.
                Resolutions.Add(levelNumber.ToString(), new Resolution
                {
                    Id = levelNumber.ToString(CultureInfo.InvariantCulture),
                    UnitsPerPixel = resParams[i]
                });
            }

            // Satellite has no case here, so it keeps every level from 6 to 17.
            switch (mapType)
            {
                case TianDiTuCQMapType.Map:
                case TianDiTuCQMapType.Roads:
                    for (int i = Resolutions.Count - 1; i >= 0; i--)
                    {
                        var resolution = Resolutions.ElementAt(i);
                        var lvl = Convert.ToInt32(resolution.Value.Id);
                        // Level 6 is the only level below 7, so only that level is removed and
                        // levels 7–17 remain.
                        if (lvl < 7)
                        {
                            Resolutions.Remove(Resolutions.ElementAt(i).Key);
                        }
                    }
                    break;
                case TianDiTuCQMapType.DEM:
                    for (int i = Resolutions.Count - 1; i >= 0; i--)
                    {
                        var resolution = Resolutions.ElementAt(i);
                        var lvl = Convert.ToInt32(resolution.Value.Id);
                        // Removes 6 and 14–17 from the 6–17 range, which leaves DEM with seven
                        // levels.
                        if (lvl < 7 || lvl > 13)
                        {
                            Resolutions.Remove(Resolutions.ElementAt(i).Key);
                        }
                    }
                    break;
            }

            Height = 256;
            Width = 256;
            YAxis = YAxis.OSM;
            Extent = new Extent(105.27052617701887, 28.867887744786042, 108.25081215151275, 30.49657010272941);
            OriginX = -180.0;
            OriginY = 90;
            Name = "TianDiTuCQSchema";
            Format = "png";
            Srs = "EPSG:4490";
        }
    }
}
