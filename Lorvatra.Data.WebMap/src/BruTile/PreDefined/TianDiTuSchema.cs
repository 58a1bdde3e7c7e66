/*
 * Builds the tile grid used with TianDiTuRequest: levels 3 to 18, each twice as fine as the one
 * before, with 256-pixel tiles in EPSG:4490 and origin (-180, 90).
 */
using System;
using System.Globalization;

namespace BruTile.PreDefined
{
	public class TianDiTuSchema : TileSchema
	{
        public TianDiTuSchema(BruTile.Web.TianDiTuMapType mapType)
		{
			for (int i = 3; i <= 18; i++)
			{
				// Level 3 gives 360/(8·256) = 0.17578125 units per pixel.
				var res = 360.0 / (Math.Pow(2, i) * 256.0);
                Resolutions.Add(i.ToString(), new Resolution { Id = i.ToString(CultureInfo.InvariantCulture), UnitsPerPixel = res });
			}

			Height = 256;
			Width = 256;
			YAxis = YAxis.OSM;

            var res12 = 360.0 / (Math.Pow(2, 12) * 256.0);
            OriginX = -180.0;
            OriginY = 90;
            // Each bound is a constant times the level-12 resolution, which makes it a level-12
            // pixel count from the origin: rightward for x, downward from OriginY for y.
            var minx = OriginX + 826112 * res12;
            var miny = OriginY - 174080 * res12;
            var maxx = OriginX + 826880 * res12;
            var maxy = OriginY - 173056 * res12;
            this.Extent = new Extent(minx, miny, maxx, maxy);

			Name = "TianDiTuSchema";
			Format = "png";
			Srs = "EPSG:4490 ";
		}
	}
}
