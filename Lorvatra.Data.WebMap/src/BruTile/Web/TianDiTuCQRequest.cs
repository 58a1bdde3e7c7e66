/*
 * Turns a tile index into a MapServer-style tile URL. The MapType setter chooses one of four
 * service templates. GetUri fills in the level, column and row, with no server spreading and no
 * row flip.
 */
using System;
using System.Globalization;

namespace BruTile.Web
{
    public class TianDiTuCQRequest : IRequest
    {
        #region Fields

        private string _urlFormatter;
        private TianDiTuCQMapType _mapType;

        #endregion

        #region Properties

        public TianDiTuCQMapType MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                switch (MapType)
                {
                    case TianDiTuCQMapType.Map:
                        // Here {0} is the level, {1} the column and {2} the row, and the path puts
                        // the row first. For example, level 7, column 3, row 5 gives tile/7/5/3.
                        _urlFormatter = "http://www.digitalcq.com/RemoteRest/services/CQMap_VEC/MapServer/tile/{0}/{2}/{1}";
                        break;
                    case TianDiTuCQMapType.Satellite:
                        _urlFormatter = "http://www.digitalcq.com/RemoteRest/services/CQMap_IMG/MapServer/tile/{0}/{2}/{1}";
                        break;
                    case TianDiTuCQMapType.Roads:
                        _urlFormatter = "http://www.digitalcq.com/RemoteRest/services/CQMap_IMG_LABEL/MapServer/tile/{0}/{2}/{1}";
                        break;
                    case TianDiTuCQMapType.DEM:
                        _urlFormatter = "http://www.digitalcq.com/RemoteRest/services/CQMap_DEM/MapServer/tile/{0}/{2}/{1}";
                        break;
                }
            }
        }
        #endregion

        #region Constructors

        public TianDiTuCQRequest(TianDiTuCQMapType mapType)
        {
            MapType = mapType;
        }

        #endregion

        #region Methods

        public Uri GetUri(TileInfo info)
        {
            // The level Ids of TianDiTuCQSchema, 6 to 17, appear in the path exactly as they are.
            var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, info.Index.Level, info.Index.Col, info.Index.Row);
            return new Uri(url);
        }

        #endregion
    }
}
