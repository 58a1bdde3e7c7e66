/*
 * Turns a tile index into a google.cn tile URL for three GoogleMapType values. The MapType setter
 * chooses the template. GetUri fills it with server 0–3 and the level, column and row unchanged.
 */
using System;
using System.Globalization;

namespace BruTile.Web
{
    public class MyGoogleRequest : IRequest
    {
        #region Fields

        private string _urlFormatter;
        private GoogleMapType _mapType;

        #endregion

        #region Properties

        public GoogleMapType MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                // Any GoogleMapType value without a case keeps the previous template.
                switch (MapType)
                {
                    case GoogleMapType.Normal:
                        _urlFormatter = "http://mt{0}.google.cn/vt/lyrs=m&hl=zh-CN&gl=cn&x={2}&y={3}&z={1}";
                        break;
                    case GoogleMapType.GoogleTerrain:
                        _urlFormatter = "http://mt{0}.google.cn/maps/vt?lyrs=s%40692&hl=zh-Hans-CN&gl=CN&&x={2}&y={3}&z={1}";
                        break;
                    case GoogleMapType.GoogleLabels:
                        _urlFormatter = "http://mt{0}.google.cn/vt/lyrs=h&hl=zh-CN&gl=cn&x={2}&y={3}&z={1}";
                        break;
                }
            }
        }
        #endregion

        #region Constructors

        public MyGoogleRequest(GoogleMapType mapType)
        {
            MapType = mapType;
        }

        #endregion

        #region Methods

        public Uri GetUri(TileInfo info)
        {
            // Unlike AmapRequest there is no +1 here: column 10 gives host mt2.
            var index = Math.Abs(info.Index.Col)%4;
            var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, index, info.Index.Level, info.Index.Col,info.Index.Row);
            return new Uri(url);
        }

        #endregion
    }
}
