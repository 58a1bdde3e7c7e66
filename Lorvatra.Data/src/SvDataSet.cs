using DotSpatial.Data;
using DotSpatial.Projections;
using Lorvatra.Velritix;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Data
{
  /// <summary>
  /// soly格式数据访问基类
  /// </summary>
  public abstract class SvDataSet : DataSet,ISvDataSet
  {
    #region 公共属性
    /// <summary>
    /// 项目名
    /// </summary>
    public string ProjectName
    {
      get
      {
        return _projectName;
      }
      set
      {
        _projectName = value;
      }
    }

    public IDsVelritix Velritix
    {
      get { return _velritix; }
      set
      {
        _velritix = value;
        // Projection is rebuilt from the metadata WKT on every non-null assignment; assigning null
        // leaves the old Projection in place.
        if (Velritix != null)
          Projection = ProjectionInfo.FromEsriString(Velritix.MetadataInfo.Wkt);
      }
    }

    /// <summary>
    /// 地理范围
    /// </summary>
    public override Extent Extent { get; set; }

    #endregion

    #region 私有字段
    private string _projectName;
    private IDsVelritix _velritix;
    #endregion

    #region 公共方法
    public System.Drawing.Bitmap GetBitmap(Extent envelope, System.Drawing.Size size)
    {
      // The window starts at the origin, so the whole bitmap of the given size is drawn.
      return GetBitmap(envelope, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), size));
    }

    public virtual System.Drawing.Bitmap GetBitmap(Extent envelope, System.Drawing.Rectangle window)
    {
      // Requires Velritix to be set; a dataset built with the parameterless constructor and never
      // opened has none.
      return Velritix.GetBitmap(envelope, window);
    }

    public virtual ISvDataSet Create(string fileName)
    {
      return SvDataManager.DefaultDataManager.CreateVelritix(fileName);
    }
    public static ISvDataSet Open(string fileName)
    {
      return SvDataManager.DefaultDataManager.OpenVelritix(fileName, SvDataManager.DefaultDataManager.ProgressHandler);
    }
    /// <summary>
    /// Velritix is released whether or not managed disposal is requested, before the base class cleans
    /// up.
    /// </summary>
    protected override void Dispose(bool disposeManagedResources)
    {
      if (disposeManagedResources)
      {
        Filename = null;
      }

      if (Velritix != null)
      {
        Velritix.Dispose();
        // Cleared after disposal so a repeated Dispose does not dispose it twice.
        Velritix = null;
      }
      base.Dispose(disposeManagedResources);
    }

    #endregion

  }
}
