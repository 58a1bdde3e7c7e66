/*
 * Turns a tile index into a Baidu tile URL. The MapType setter chooses the template. GetUri
 * offsets the column and flips the row by amounts that double with each level, and writes negative
 * results with an "M" prefix.
 */
using System;
using System.Globalization;

namespace BruTile.Web
{
	public class BaiDuRequest : IRequest
	{
		#region Fields

	    private string _urlFormatter;
	    private BaiDuMapType _mapType;

		#endregion

		#region Properties

	    public BaiDuMapType MapType
	    {
            get { return _mapType; }
            set
            {
                _mapType = value;
                switch (MapType)
                {
                    case BaiDuMapType.Map:
                        _urlFormatter = "http://online{0}.map.bdimg.com/tile/?qt=tile&x={2}&y={3}&z={1}&styles=pl&udt=20150605&scaler=1";
                        break;
                    case BaiDuMapType.Satellite:
                        _urlFormatter = "http://shangetu{0}.map.bdimg.com/it/u=x={2};y={3};z={1};v=009;type=sate&fm=46&udt=20150601";
                        break;
                    case BaiDuMapType.Roads:
                        _urlFormatter = "http://online{0}.map.bdimg.com/tile/?qt=tile&x={2}&y={3}&z={1}&styles=sl&v=073&udt=20150605";
                        break;
                }
            }
	    }
        #endregion

		#region Constructors

		public BaiDuRequest(BaiDuMapType mapType)
		{
            MapType = mapType;
		}

		#endregion

        #region Methods


        public Uri GetUri(TileInfo info)
		{
            // Worked example at level 5: z = 2, n = 4·3 = 12 and m = 11, so column 15 becomes 3
            // and row 14 becomes −3, written "M3". Below level 3 the power is a fraction that
            // casts to 0, giving n = 0. int.Parse throws on a level that is not an integer.
            var z = int.Parse(info.Index.Level) - 3;
            var n = (int)Math.Pow(2, z);
            n *= 3;
            var m = n - 1;
            var nowCol =  info.Index.Col - n;
            var nowRow =  m - info.Index.Row;

			// The server number 0–9 comes from the unshifted column.
			var index = Math.Abs(info.Index.Col) % 10;
            var x = nowCol.ToString();
            if (nowCol < 0) x = string.Format("M{0}", Math.Abs(nowCol));
            var y = nowRow.ToString();
            if (nowRow < 0) y = string.Format("M{0}", Math.Abs(nowRow));
			// {1} receives the original level, not z.
			var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, index, info.Index.Level, x, y);
			return new Uri(url);
		}

	    #endregion
    }
}
