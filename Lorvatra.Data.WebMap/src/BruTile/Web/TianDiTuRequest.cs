/*
 * Turns a tile index into a tianditu tile URL. The MapType setter chooses the template: Map uses a
 * DataServer query with x, y and l, and the other three use a WMTS GetTile query. GetUri fills the
 * template with server 0–7 and the level, column and row unchanged.
 */
using System;
using System.Globalization;

namespace BruTile.Web
{
	public class TianDiTuRequest : IRequest
	{
		#region Fields

	    private string _urlFormatter;
	    private TianDiTuMapType _mapType;

		#endregion

		#region Properties

	    public TianDiTuMapType MapType
	    {
            get { return _mapType; }
            set
            {
                _mapType = value;
                switch (MapType)
                {
                    case BruTile.Web.TianDiTuMapType.Map:
                        _urlFormatter = "http://t{0}.tianditu.com/DataServer?T=vec_c&x={2}&y={3}&l={1}";
                        break;
                    case BruTile.Web.TianDiTuMapType.Satellite:
                        // In the WMTS queries {3} is TileRow and {2} is TileCol, in the same order
                        // as the x and y of the Map query.
                        _urlFormatter = "http://t{0}.tianditu.cn/img_c/wmts?service=wmts&request=GetTile&version=1.0.0&LAYER=img&tileMatrixSet=c&TileMatrix={1}&TileRow={3}&TileCol={2}&style=default&format=tiles";
                        break;
                    case BruTile.Web.TianDiTuMapType.PlaceName:
                        _urlFormatter = "http://t{0}.tianditu.cn/cia_c/wmts?service=wmts&request=GetTile&version=1.0.0&LAYER=cia&tileMatrixSet=c&TileMatrix={1}&TileRow={3}&TileCol={2}&style=default&format=tiles";
                        break;
                    case BruTile.Web.TianDiTuMapType.Boundary:
                        _urlFormatter = "http://t{0}.tianditu.cn/ibo_c/wmts?service=wmts&request=GetTile&version=1.0.0&LAYER=ibo&tileMatrixSet=c&TileMatrix={1}&TileRow={3}&TileCol={2}&style=default&format=tiles";
                        break;
                }
            }
	    }

	    #endregion

		#region Constructors

		public TianDiTuRequest(TianDiTuMapType mapType)
		{
			MapType = mapType;
		}

		#endregion

		#region Methods


        public Uri GetUri(TileInfo info)
		{
			// For example, column 13 gives 13 % 8 = 5, which is host t5.
			var index = Math.Abs(info.Index.Col) % 8;
			var url = string.Format(CultureInfo.InvariantCulture, _urlFormatter, index, info.Index.Level, info.Index.Col, info.Index.Row);
			return new Uri(url);
		}

		#endregion
	}
}
