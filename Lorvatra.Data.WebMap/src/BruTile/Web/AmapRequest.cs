/*
 * Turns a tile index into an Amap tile URL. Setting MapType, which the constructor also does,
 * chooses the URL template. GetUri then fills that template with a server number, the level, the
 * column and the row.
 */
using System;
using System.Globalization;
using BruTile;

namespace BruTile.Web
{
    public class  AmapRequest : IRequest
    {
        #region Fields

        private string _urlFormatter;
        private AmapMapType _mapType;

        #endregion

        #region Properties

        public AmapMapType MapType
        {
            get { return _mapType;}
            set
            {
                _mapType = value;
                // A value with no case here keeps the previous template.
                switch (MapType)
                {
                    case AmapMapType.Map:
                        _urlFormatter = "http://webrd0{0}.is.autonavi.com/appmaptile?lang=zh_cn&size=1&scale=1&style=7&x={2}&y={3}&z={1}";
                        break;
                    case AmapMapType.Satellite:
                        _urlFormatter = "http://webst0{0}.is.autonavi.com/appmaptile?style=6&x={2}&y={3}&z={1}";
                        break;
                    case AmapMapType.Roads:
                        _urlFormatter = "http://webst0{0}.is.autonavi.com/appmaptile?x={2}&y={3}&z={1}&lang=zh_cn&size=1&scale=1&style=8";
                        break;
                }
            }
        }
        #endregion

        #region Constructors

        public AmapRequest(AmapMapType mapType)
        {
            MapType = mapType;
        }

        #endregion

        #region Methods

        public Uri GetUri(TileInfo info)
        {
            // Spreads requests over servers 1–4 by column. For example, column 10 gives 10 % 4 + 1
            // = 3, so the Map host is webrd03.
            var index = Math.Abs(info.Index.Col)%4 + 1;
            // The placeholders are {0} server, {1} level, {2} column and {3} row; level, column
            // and row are used unchanged.
            var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, index, info.Index.Level, info.Index.Col,info.Index.Row);
            return new Uri(url);
        }

        #endregion
    }
}
