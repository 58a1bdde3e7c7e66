/*
 * Holds one package's metadata as raw text properties, each raising a change notification when
 * set, plus read-only views that parse that text again on every access. MetadataTable fills the
 * text properties. The typed views (extent and origin as doubles, the editable and analysis flags,
 * the package type and the units) then read them back. GetResolutionInfos turns the lods JSON into
 * a list of levels, and GetFixedResolutionInfo snaps a requested resolution onto that list.
 * GetFixedIndex then turns a map extent plus the snapped level into a range of tile columns and
 * rows. The serializer used for the JSON is created in the constructor.
 */
using System.Collections.Generic;
using System;
using Lorvatra.Velritix;
using System.Web.Script.Serialization;


namespace Lorvatra.Velritix
{
    public class MetadataInfo : NotifyClass
    {
        #region 实现属性
        /// <summary>
        /// Every backing field keeps the text exactly as it was read. Nothing is validated or
        /// converted when a property is set, so a bad number or flag only surfaces when one of the
        /// parsing views below is read.
        /// </summary>
        private string _attribution;
        private string _centralmeridian;
        private string _description;
        private string _dpi;
        private string _editable;
        private string _falseeasting;
        private string _falsenorthing;
        private string _fields;
        private string _format;
        private string _isanalysis;
        private string _latitudeoforigin;
        private string _lods;
        private string _maxlevel;
        private string _maxscale;
        private string _minlevel;
        private string _minscale;
        private string _name;
        private string _originx;
        private string _originy;
        private string _projectname;
        private string _projecttype;
        private string _renderer;
        private string _labelrenderer;
        private string _labelfield;
        private string _rendererfield;
        private string _service;
        private string _shapetype;
        private string _ta;
        private string _tb;
        private string _tf;
        private string _tilesize;
        private string _type;
        private string _units;
        private string _url;
        private string _version;
        private string _wkid;
        private string _wkt;
        private string _xmax;
        private string _xmin;
        private string _ymax;
        private string _ymin;
        private string _zmax;
        private string _zmin;

        /// <summary>
        /// One JavaScriptSerializer is reused for both the fields JSON and the lods JSON. The
        /// constructor creates it, and the Js property can replace it.
        /// </summary>
        private JavaScriptSerializer _js;

        public string Attribution
        {
            get
            {
                return this._attribution;
            }
            set
            {
                this._attribution = value;
                this.OnPropertyChanged("Attribution");
            }
        }

        public string Centralmeridian
        {
            get
            {
                return this._centralmeridian;
            }
            set
            {
                this._centralmeridian = value;
                this.OnPropertyChanged("Centralmeridian");
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public string Dpi
        {
            get
            {
                return this._dpi;
            }
            set
            {
                this._dpi = value;
                this.OnPropertyChanged("Dpi");
            }
        }

        /// <summary>
        /// A text flag. IsEditable treats only the exact string 1 as true.
        /// </summary>
        public string Editable
        {
            get
            {
                return this._editable;
            }
            set
            {
                this._editable = value;
                this.OnPropertyChanged("Editable");
            }
        }

        public string Falseeasting
        {
            get
            {
                return this._falseeasting;
            }
            set
            {
                this._falseeasting = value;
                this.OnPropertyChanged("Falseeasting");
            }
        }

        public string Falsenorthing
        {
            get
            {
                return this._falsenorthing;
            }
            set
            {
                this._falsenorthing = value;
                this.OnPropertyChanged("Falsenorthing");
            }
        }

        /// <summary>
        /// A JSON array of field objects. AnalysisFields reads each object's name and analysis
        /// entries.
        /// </summary>
        public string Fields
        {
            get
            {
                return this._fields;
            }
            set
            {
                this._fields = value;
                this.OnPropertyChanged("Fields");
            }
        }

        public string Format
        {
            get
            {
                return this._format;
            }
            set
            {
                this._format = value;
                this.OnPropertyChanged("Format");
            }
        }

        public string Isanalysis
        {
            get
            {
                return this._isanalysis;
            }
            set
            {
                this._isanalysis = value;
                this.OnPropertyChanged("Isanalysis");
            }
        }

        public string Latitudeoforigin
        {
            get
            {
                return this._latitudeoforigin;
            }
            set
            {
                this._latitudeoforigin = value;
                this.OnPropertyChanged("Latitudeoforigin");
            }
        }

        /// <summary>
        /// A JSON array of [level, resolution, scaleFactor] triples, read by GetResolutionInfos.
        /// GetFixedResolutionInfo expects the triples to run from the largest resolution to the
        /// smallest.
        /// </summary>
        public string Lods
        {
            get
            {
                return this._lods;
            }
            set
            {
                this._lods = value;
                this.OnPropertyChanged("Lods");
            }
        }

        public string Maxlevel
        {
            get
            {
                return this._maxlevel;
            }
            set
            {
                this._maxlevel = value;
                this.OnPropertyChanged("Maxlevel");
            }
        }

        public string Maxscale
        {
            get
            {
                return this._maxscale;
            }
            set
            {
                this._maxscale = value;
                this.OnPropertyChanged("Maxscale");
            }
        }

        public string Minlevel
        {
            get
            {
                return this._minlevel;
            }
            set
            {
                this._minlevel = value;
                this.OnPropertyChanged("Minlevel");
            }
        }

        public string Minscale
        {
            get
            {
                return this._minscale;
            }
            set
            {
                this._minscale = value;
                this.OnPropertyChanged("Minscale");
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public string Originx
        {
            get
            {
                return this._originx;
            }
            set
            {
                this._originx = value;
                this.OnPropertyChanged("Originx");
            }
        }

        public string Originy
        {
            get
            {
                return this._originy;
            }
            set
            {
                this._originy = value;
                this.OnPropertyChanged("Originy");
            }
        }

        public string Projectname
        {
            get
            {
                return this._projectname;
            }
            set
            {
                this._projectname = value;
                this.OnPropertyChanged("Projectname");
            }
        }

        public string Projecttype
        {
            get
            {
                return this._projecttype;
            }
            set
            {
                this._projecttype = value;
                this.OnPropertyChanged("Projecttype");
            }
        }

        public string Renderer
        {
            get
            {
                return this._renderer;
            }
            set
            {
                this._renderer = value;
                this.OnPropertyChanged("Renderer");
            }
        }

        public string Labelrenderer
        {
            get
            {
                return this._labelrenderer;
            }
            set
            {
                this._labelrenderer = value;
                this.OnPropertyChanged("Labelrenderer");
            }
        }

        public string Labelfield
        {
            get
            {
                return this._labelfield;
            }
            set
            {
                this._labelfield = value;
                this.OnPropertyChanged("Labelfield");
            }
        }

        public string Rendererfield
        {
            get
            {
                return this._rendererfield;
            }
            set
            {
                this._rendererfield = value;
                this.OnPropertyChanged("Rendererfield");
            }
        }

        public string Service
        {
            get
            {
                return this._service;
            }
            set
            {
                this._service = value;
                this.OnPropertyChanged("Service");
            }
        }

        public string Shapetype
        {
            get
            {
                return this._shapetype;
            }
            set
            {
                this._shapetype = value;
                this.OnPropertyChanged("Shapetype");
            }
        }

        public string Ta
        {
            get
            {
                return this._ta;
            }
            set
            {
                this._ta = value;
                this.OnPropertyChanged("Ta");
            }
        }

        public string Tb
        {
            get
            {
                return this._tb;
            }
            set
            {
                this._tb = value;
                this.OnPropertyChanged("Tb");
            }
        }

        public string Tf
        {
            get
            {
                return this._tf;
            }
            set
            {
                this._tf = value;
                this.OnPropertyChanged("Tf");
            }
        }

        public string Tilesize
        {
            get
            {
                return this._tilesize;
            }
            set
            {
                this._tilesize = value;
                this.OnPropertyChanged("Tilesize");
            }
        }

        /// <summary>
        /// Holds the name of a VelritixType member. The VelritixType view parses it with a
        /// case-sensitive match.
        /// </summary>
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                this.OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Free text that UnitsType matches without regard to letter case.
        /// </summary>
        public string Units
        {
            get
            {
                return this._units;
            }
            set
            {
                this._units = value;
                this.OnPropertyChanged("Units");
            }
        }

    
        /// <summary>
        /// 单位类型类型
        /// </summary>
        public UnitsType UnitsType
        {
            // Only meters and degree, in any letter case, are recognised. Anything else gives
            // Unknown, including degrees or an empty string. Units must not be null: ToLower on
            // null throws NullReferenceException, which happens when the metadata table has no
            // units row.
            get
            {
                UnitsType type=UnitsType.Unknown;
                switch (this.Units.ToLower())
                {
                    case "meters":
                        type = UnitsType.Meters;
                        break;
                    case "degree":
                        type = UnitsType.Degree;
                        break;
                    default:
                        break;
                }
                return type;
            }
        }

        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                this._url = value;
                this.OnPropertyChanged("Url");
            }
        }

        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
                this.OnPropertyChanged("Version");
            }
        }

        public string Wkid
        {
            get
            {
                return this._wkid;
            }
            set
            {
                this._wkid = value;
                this.OnPropertyChanged("Wkid");
            }
        }

        public string Wkt
        {
            get
            {
                return this._wkt;
            }
            set
            {
                this._wkt = value;
                this.OnPropertyChanged("Wkt");
            }
        }

        public string Xmax
        {
            get
            {
                return this._xmax;
            }
            set
            {
                this._xmax = value;
                this.OnPropertyChanged("Xmax");
            }
        }

        public string Xmin
        {
            get
            {
                return this._xmin;
            }
            set
            {
                this._xmin = value;
                this.OnPropertyChanged("Xmin");
            }
        }

        public string Ymax
        {
            get
            {
                return this._ymax;
            }
            set
            {
                this._ymax = value;
                this.OnPropertyChanged("Ymax");
            }
        }

        public string Ymin
        {
            get
            {
                return this._ymin;
            }
            set
            {
                this._ymin = value;
                this.OnPropertyChanged("Ymin");
            }
        }

        public string Zmax
        {
            get
            {
                return this._zmax;
            }
            set
            {
                this._zmax = value;
                this.OnPropertyChanged("Zmax");
            }
        }

        public string Zmin
        {
            get
            {
                return this._zmin;
            }
            set
            {
                this._zmin = value;
                this.OnPropertyChanged("Zmin");
            }
        }

        /// <summary>
        /// Replacing the serializer changes how later AnalysisFields and GetResolutionInfos calls
        /// parse. Setting it to null makes them throw once they reach Deserialize.
        /// </summary>
        public JavaScriptSerializer Js
        {
            get { return _js; }
            set
            {
                _js = value;
                this.OnPropertyChanged("Js");
            }
        }
        #endregion

        #region 公用属性

        /// <summary>
        /// X轴左边
        /// </summary>
        public double XMin
        {
            // Parsed on every read. A null Xmin, which means there was no xmin row, gives 0, while
            // an empty string throws FormatException.
            get
            {
                return Convert.ToDouble(this.Xmin);
            }
        }
        /// <summary>
        /// Y轴下边
        /// </summary>
        public double YMin
        {
            // Same parsing rules as XMin, applied to Ymin.
            get
            {
                return Convert.ToDouble(this.Ymin);
            }
        }
        /// <summary>
        /// X轴右边
        /// </summary>
        public double XMax
        {
            // Same parsing rules as XMin, applied to Xmax.
            get
            {
                return Convert.ToDouble(this.Xmax);
            }
        }
        /// <summary>
        /// Y轴上边
        /// </summary>
        public double YMax
        {
            // Same parsing rules as XMin, applied to Ymax.
            get
            {
                return Convert.ToDouble(this.Ymax);
            }
        }
        /// <summary>
        /// 原点X
        /// </summary>
        public double OriginX
        {
            get
            {
                // Parsed again on each access. GetFixedIndex reads OriginX twice and OriginY twice
                // per call.
                return Convert.ToDouble(this.Originx);
            }
        }
        /// <summary>
        /// 原点Y
        /// </summary>
        public double OriginY
        {
            get
            {
                return Convert.ToDouble(this.Originy);
            }
        }
        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get
            {
                // Exact comparison: 1 gives true, while true, yes, a padded 1 or null give false.
                return this.Editable == "1";
            }
        }
        /// <summary>
        /// SOLY包格式类型
        /// </summary>
        public VelritixType VelritixType
        {
            get
            {
                // Enum.Parse is case-sensitive here. It throws ArgumentNullException when Type is
                // null (no type row) and ArgumentException when Type is empty or names no member.
                // BaseVelritix_bak.GetVelritixType lets that exception propagate.
                return (VelritixType)Enum.Parse(typeof(VelritixType), this.Type);
            }
        }
        /// <summary>
        /// 可分析
        /// </summary>
        public bool IsAnalysis
        {
            // Same rule as IsEditable: only the exact string 1 counts as true.
            get { return this.Isanalysis == "1"; }
        }
        /// <summary>
        /// 分析专属字段
        /// </summary>
        public Dictionary<string, string> AnalysisFields
        {
            get
            {
                Dictionary<string, string> analysisFields = new Dictionary<string, string>();
                // The serializer maps each JSON object to a Dictionary<string, object>, so Fields
                // has to be a JSON array of objects for this conversion to succeed.
                List<Dictionary<string, object>> fields = (List<Dictionary<string, object>>)this.Js.Deserialize(this.Fields, typeof(List<Dictionary<string, object>>));
                foreach (Dictionary<string, object> field in fields)
                {
                    // Every field object needs an analysis key, because the dictionary indexer
                    // throws KeyNotFoundException when the key is absent. A JSON null value is
                    // allowed and is skipped.
                    var value = field["analysis"] != null ? field["analysis"].ToString() : null;
                    // Example: [{"name":"area","analysis":"sum"},{"name":"code","analysis":""}]
                    // gives one entry, area mapped to sum. The code field is skipped because its
                    // analysis text is empty.
                    if (!string.IsNullOrEmpty(value))
                    {
                        string key = field["name"].ToString();
                        // A second field with the same name and a non-empty analysis makes Add
                        // throw ArgumentException. The name entry must exist and be non-null, or
                        // the indexer or ToString throws.
                        analysisFields.Add(key, value);
                    }
                }
                return analysisFields;
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MetadataInfo()
        {
            // Created here so both JSON helpers work on a newly built instance without further
            // setup.
            this.Js = new JavaScriptSerializer();
        }

        #endregion

        /// <summary>
        /// 获取分辨率信息列表
        /// </summary>
        /// <returns></returns>
        public List<ResolutionInfo> GetResolutionInfos()
        {
            List<ResolutionInfo> result = new List<ResolutionInfo>();
            // A null or empty lods value returns an empty list without touching the serializer.
            if (!string.IsNullOrEmpty(this.Lods))
            {
                // Each inner array must hold at least three values, read by position as level,
                // resolution and scale factor; a shorter one throws ArgumentOutOfRangeException.
                // The result keeps the JSON order, which GetFixedResolutionInfo relies on.
                List<List<object>> lods = (List<List<object>>)this.Js.Deserialize(this.Lods, typeof(List<List<object>>));
                foreach (List<object> lod in lods)
                {
                    ResolutionInfo resoInfo = new ResolutionInfo();
                    // Convert accepts whatever numeric type the serializer produced. Example: [3,
                    // 19.109, 72223.8] becomes level 3, resolution 19.109 and scaleFactor 72223.8.
                    resoInfo.level = Convert.ToInt32(lod[0]);
                    resoInfo.resolution = Convert.ToDouble(lod[1]);
                    resoInfo.scaleFactor = Convert.ToDouble(lod[2]);
                    result.Add(resoInfo);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取修正后的分辨率信息
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public ResolutionInfo GetFixedResolutionInfo(double resolution)
        {
            // Stays the default ResolutionInfo when the loop below finds no bracketing pair. That
            // happens for a NaN resolution or for a list not ordered from largest to smallest
            // resolution.
            ResolutionInfo fixedResolutionInfo=new ResolutionInfo();
            // The list is rebuilt from the lods JSON on every call. An empty list makes the index
            // [0] below throw ArgumentOutOfRangeException.
            List<ResolutionInfo> resolutionInfos = this.GetResolutionInfos();
            //判断瓦片分辨率判断是否处理极大值
            if (resolution > resolutionInfos[0].resolution)
            {
                // Coarser than the coarsest level, so the result is clamped to the first entry.
                fixedResolutionInfo = resolutionInfos[0];
            }
            else if (resolution < resolutionInfos[resolutionInfos.Count - 1].resolution)
            {
                // Finer than the finest level, so the result is clamped to the last entry.
                fixedResolutionInfo = resolutionInfos[resolutionInfos.Count - 1];
            }
            else
            {
                //判断在哪个区间内，进行中值比较
                for (int i = 0; i < resolutionInfos.Count-1; i++)
                {
                    // Adjacent pairs are scanned from the top, and the first pair with r1 >=
                    // resolution >= r2 decides the result.
                    double r1 = resolutionInfos[i].resolution;
                    double r2 = resolutionInfos[i + 1].resolution;
                    if (resolution<=r1 && resolution>=r2)
                    {
                        //求中值
                        double r3 = (r1 + r2) / 2.0;
                        // A value strictly above the midpoint picks the coarser level, and
                        // anything else picks the finer one. Example with resolutions 100 and 50:
                        // the midpoint is 75, so 80 picks 100, exactly 75 picks 50 and 60 picks
                        // 50.
                        if (resolution<=r1 && resolution>r3)
                        {
                            fixedResolutionInfo = resolutionInfos[i];
                        }
                        else
                        {
                            fixedResolutionInfo = resolutionInfos[i + 1];
                        }
                        break;
                    }
                }
            }
            return fixedResolutionInfo;
        }


        /// <summary>
        /// 获取瓦片角标
        /// </summary>
        /// <param name="xMin"></param>
        /// <param name="yMin"></param>
        /// <param name="xMax"></param>
        /// <param name="yMax"></param>
        /// <param name="fixedResoInfo"></param>
        /// <param name="colStart"></param>
        /// <param name="rowStart"></param>
        /// <param name="colEnd"></param>
        /// <param name="rowEnd"></param>
        public void GetFixedIndex(double xMin, double yMin, double xMax, double yMax, ResolutionInfo fixedResoInfo,
            ref int colStart, ref int rowStart, ref int colEnd, ref int rowEnd)
        {
            //申请矩阵的两个角点的xyz角标，用于判断需要显示的瓦片,向下取整
            colStart = (int)Math.Floor((xMin - this.OriginX) / (fixedResoInfo.resolution * 256));
            // Each tile spans resolution × 256 map units. Columns count rightward from OriginX and
            // rows count downward from OriginY, so the top edge yMax gives rowStart and the bottom
            // edge yMin gives rowEnd. Example with OriginX -180, OriginY 90 and resolution 0.5
            // (span 128): xMin -50 gives colStart floor(130/128) = 1, and yMax 10 gives rowStart
            // floor(80/128) = 0. Floor puts points left of or above the origin on negative
            // indices, for example x = -200 gives -1.
            rowStart = (int)Math.Floor((this.OriginY - yMax) / (fixedResoInfo.resolution * 256));// 瓦片行号
            colEnd = (int)Math.Floor((xMax - this.OriginX) / (fixedResoInfo.resolution * 256));// 瓦片列号
            // The end indices name the tile that contains xMax or yMin. An edge exactly on a tile
            // boundary lands in the next tile: an offset of 256 units at span 128 gives index 2.
            rowEnd = (int)Math.Floor((this.OriginY - yMin) / (fixedResoInfo.resolution * 256));// 瓦片行号
        }
    }
}
