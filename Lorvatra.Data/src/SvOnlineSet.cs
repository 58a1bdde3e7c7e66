using System.IO;
using DotSpatial.Data;
using DotSpatial.Projections;
using Lorvatra.Velritix;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Data
{
  /// <summary>
  /// 影像数据
  /// </summary>
  public class SvOnlineSet : SvDataSet, ISvOnlineSet
  {
    #region 公共属性

    /// <summary>
    /// Hides the base Velritix with a typed view; it returns null if the stored object is not an
    /// IOnlineVelritix.
    /// </summary>
    protected new IOnlineVelritix Velritix
    {
      get { return base.Velritix as IOnlineVelritix; }
      set { base.Velritix = value; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// 构造函数
    /// </summary>
    public SvOnlineSet()
    {
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public SvOnlineSet(string fileName, IProgressHandler progressHandler = null)
    {
      Filename = fileName;
      ProgressHandler = progressHandler;
      Open();
    }

    #endregion

    #region 公共方法

    public void Open()
    {
      var shortName = Path.GetFileNameWithoutExtension(Filename);
      string labelMsg = string.Format("读取 {0}...", shortName);

      if (ProgressHandler != null)
        ProgressHandler.Progress(labelMsg, 0, labelMsg);

      // Assigning Velritix first fills Projection from its WKT; the extent below depends on the same
      // metadata.
      Velritix = new OnlineVelritix(Filename);
      Extent = new Extent(Velritix.MetadataInfo.XMin, Velritix.MetadataInfo.YMin, Velritix.MetadataInfo.XMax, Velritix.MetadataInfo.YMax);

      // Same name split as images: "base@proj" sets Name "base" and ProjectName "proj".
      if (shortName.Contains("@"))
      {
        Name = shortName.Split('@')[0];
        ProjectName = shortName.Split('@')[1];
      }

      // Clears the progress label once loading finishes.
      if (ProgressHandler != null)
        ProgressHandler.Progress(string.Empty, 0, string.Empty);
    }
    #endregion
  }
}
