using System.Drawing;
using System.IO;
using DotSpatial.Data;
using DotSpatial.Projections;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Data
{
  /// <summary>
  /// 矢量数据：the features of a vector package, with their attribute rows.
  /// </summary>
  public class SvVectorSet : FeatureSet, ISvVectorSet
  {
    #region 公共属性

    /// <summary>
    /// 项目名
    /// </summary>
    public string ProjectName { get; set; }

    /// <summary>
    /// Setting it also sets Projection from the metadata WKT, as SvDataSet does.
    /// </summary>
    public IVectorVelritix Velritix
    {
      get { return _velritix; }
      set
      {
        _velritix = value;
        if (_velritix != null)
          Projection = ProjectionInfo.FromEsriString(_velritix.MetadataInfo.Wkt);
      }
    }

    IDsVelritix ISvDataSet.Velritix
    {
      get { return Velritix; }
      set { Velritix = (IVectorVelritix)value; }
    }

    #endregion

    private IVectorVelritix _velritix;

    /// <summary>
    /// 构造函数
    /// </summary>
    public SvVectorSet()
    {
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public SvVectorSet(string fileName, IProgressHandler progressHandler = null)
    {
      Filename = fileName;
      ProgressHandler = progressHandler;
      Open();
    }

    public void Open()
    {
      var shortName = Path.GetFileNameWithoutExtension(Filename);
      string labelMsg = string.Format("读取 {0}...", shortName);

      if (ProgressHandler != null)
        ProgressHandler.Progress(labelMsg, 0, labelMsg);

      Velritix = new VectorVelritix(Filename);
      FeatureType = Velritix.GetFeatureType();
      ReLoadFeatures(true);

      // Same name split as images: "roads@city" sets Name "roads" and ProjectName "city".
      if (shortName.Contains("@"))
      {
        Name = shortName.Split('@')[0];
        ProjectName = shortName.Split('@')[1];
      }

      if (ProgressHandler != null)
        ProgressHandler.Progress(string.Empty, 0, string.Empty);
    }

    /// <param name="force">Reload feature even updated.</param>
    public void ReLoadFeatures(bool force = false)
    {
      LoadFeatures(null, null);
    }

    public int ReLoadFeaturesByExtent(Extent extent)
    {
      return LoadFeatures(null, extent);
    }

    public int ReLoadFeaturesByFilter(string filterExpression)
    {
      return LoadFeatures(filterExpression, null);
    }

    /// <summary>
    /// Replaces the features in memory with those read from the package; returns their number.
    /// </summary>
    private int LoadFeatures(string filterExpression, Extent extent)
    {
      var features = Velritix.GetFeatures(DataTable, filterExpression, extent);
      Features.Clear();
      foreach (var feature in features)
        Features.Add(feature);
      UpdateExtent();
      return Features.Count;
    }

    public Bitmap GetBitmap(Extent envelope, Size size)
    {
      return GetBitmap(envelope, new Rectangle(new Point(0, 0), size));
    }

    /// <returns>For point will be null.</returns>
    public Bitmap GetBitmap(Extent envelope, Rectangle window)
    {
      if (FeatureType == FeatureType.Point)
        return null;
      return Velritix.GetBitmap(envelope, window);
    }

    protected override void Dispose(bool disposeManagedResources)
    {
      if (Velritix != null)
      {
        Velritix.Dispose();
        Velritix = null;
      }
      base.Dispose(disposeManagedResources);
    }
  }
}
