/*
 * Turns a tile index into a Tencent tile URL. The MapType setter chooses the template. GetUri
 * flips the row within the level's 2^z rows. For the Satellite and Terrain templates it also adds
 * folder numbers: the column and the flipped row, each divided by 16.
 */
using System;
using System.Globalization;
using BruTile;

namespace BruTile.Web
{
    public class TencentRequest : IRequest
    {
        #region Fields

        private string _urlFormatter;
        private TencentMapType _mapType;

        #endregion

        #region Properties

        public TencentMapType MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                switch (MapType)
                {
                    case TencentMapType.Map:
                        _urlFormatter = "http://rt{0}.map.gtimg.com/realtimerender?z={1}&x={2}&y={3}&type=vector&style=0&v=1.1.1";
                        break;
                    case TencentMapType.Satellite:
                        _urlFormatter = "http://p{0}.map.gtimg.com/sateTiles/{1}/{4}/{5}/{2}_{3}.jpg";
                        break;
                    case TencentMapType.Roads:
                        _urlFormatter = "http://rt{0}.map.gtimg.com/tile?z={1}&x={2}&y={3}&styleid=1&version=100";
                        break;
                    case TencentMapType.Terrain:
                        _urlFormatter = "http://p{0}.map.gtimg.com/demTiles/{1}/{4}/{5}/{2}_{3}.jpg";
                        break;
                }
            }
        }
        #endregion

        #region Constructors

        public TencentRequest(TencentMapType mapType)
        {
            MapType = mapType;
        }

        #endregion

        #region Methods

        public Uri GetUri(TileInfo info)
        {
            var z = int.Parse(info.Index.Level);
            // 2 << (z − 1) equals 2^z for z ≥ 1. At level 3, n = 8, so row 2 becomes 8 − 2 − 1 =
            // 5. At level 0, C# masks the shift count −1 to 31, so n becomes 0.
            var n = 2 << (z - 1);
            var index = Math.Abs(info.Index.Col)%4;
            // {4} and {5} appear only in the Satellite and Terrain templates. For example, column
            // 40 gives folder 2; the int cast truncates toward zero.
            var url = string.Format(CultureInfo.InvariantCulture, 
                _urlFormatter, 
                index, 
                info.Index.Level, 
                info.Index.Col,
                n - info.Index.Row -1,
                (int) (info.Index.Col/16.0),
                (int) ((n - info.Index.Row - 1)/16.0));
            return new Uri(url);
        }

        #endregion
    }
}
