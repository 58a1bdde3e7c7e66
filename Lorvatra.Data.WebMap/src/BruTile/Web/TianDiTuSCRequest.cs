/*
 * Turns a tile index into a MapServer-style tile URL on scgis. The MapType setter chooses one of
 * three services. GetUri passes the level, column and row through unchanged.
 */
using System;
using System.Globalization;
using BruTile;

namespace BruTile.Web
{
    public class TianDiTuSCRequest : IRequest
    {
        #region Fields

        private string _urlFormatter;
        private TianDiTuSCMapType _mapType;

        #endregion

        #region Properties

        public TianDiTuSCMapType MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                switch (MapType)
                {
                    case TianDiTuSCMapType.Map:
                        // Here {0} is the level, {1} the column and {2} the row, with the row
                        // placed first. For example, level 8, column 4, row 6 gives tile/8/6/4.
                        _urlFormatter = "http://www.scgis.net.cn/iMap/iMapServer/DefaultRest/services/newtianditudlg/tile/{0}/{2}/{1}?returnTipTile=true&token=YOUR_TOKEN";
                        break;
                    case TianDiTuSCMapType.Satellite:
                        _urlFormatter = "http://www.scgis.net.cn/imap/imapserver/defaultrest/services/newtianditudom/tile/{0}/{2}/{1}?returnTipTile=true&token=YOUR_TOKEN";
                        break;
                    case TianDiTuSCMapType.Roads:
                        // Unlike the other two templates, Roads sets returnTipTile to false.
                        _urlFormatter = "http://www.scgis.net.cn/iMap/iMapServer/DefaultRest/services/newtiandituDOM_SCANN/tile/{0}/{2}/{1}?returnTipTile=false&token=YOUR_TOKEN";
                        break;
                }
            }
        }
        #endregion

        #region Constructors

        public TianDiTuSCRequest(TianDiTuSCMapType mapType)
        {
            MapType = mapType;
        }

        #endregion

        #region Methods

        public Uri GetUri(TileInfo info)
        {
            // There is no server index and no row flip, so TianDiTuSCSchema's level Ids, 3 to 18,
            // appear directly in the path.
            var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, info.Index.Level, info.Index.Col, info.Index.Row);
            return new Uri(url);
        }

        #endregion
    }
}
