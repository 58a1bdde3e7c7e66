using System;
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
  public class SvImageSet : SvDataSet, ISvImageSet
  {
    #region 公共属性



    /// <summary>
    /// 位图信息.
    /// </summary>


    #endregion
    public new IImageVelritix Velritix
      {
          get { return base.Velritix as IImageVelritix; }
          set {
              base.Velritix = value;
          }
      }
    /// <summary>
    /// 构造函数
    /// </summary>
    public SvImageSet()
    { }

    /// <summary>
    /// 构造函数
    /// </summary>
    public SvImageSet(string fileName, IProgressHandler progressHandler = null)
    {
      Filename = fileName;
      ProgressHandler = progressHandler;
      Open();
    }

    public void Open()
    {
      var shortName = Path.GetFileNameWithoutExtension(Filename);
      string labelMsg = string.Format("读取 {0}...", shortName);
      int currentPercent = 0;

      if (ProgressHandler != null)
      {
        ProgressHandler.Progress(labelMsg, currentPercent, labelMsg);
      }
      // Velritix must be set before Extent, because the extent is read from its metadata and the
      // setter also assigns the projection.
      Velritix = new ImageVelritix(Filename);
      Extent = new Extent(Velritix.MetadataInfo.XMin, Velritix.MetadataInfo.YMin, Velritix.MetadataInfo.XMax, Velritix.MetadataInfo.YMax);

      // A file name like "roads@city" gives Name "roads" and ProjectName "city"; text after a
      // second '@' is dropped. Without '@' both keep their previous values.
      if (shortName.Contains("@"))
      {
        Name = shortName.Split('@')[0];
        ProjectName = shortName.Split('@')[1];
      }

      // Resetting progress to an empty message at 0 clears the loading label.
      labelMsg = string.Empty;

      if (ProgressHandler != null)
        ProgressHandler.Progress(labelMsg, 0, labelMsg);

    }
  }
}
