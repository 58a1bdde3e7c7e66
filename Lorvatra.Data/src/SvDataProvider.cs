using System;
using DotSpatial.Data;
using DotSpatial.Projections;
using Lorvatra.Velritix;

namespace Lorvatra.Data
{
  /// <summary>
  ///   SvDataProvider 对象完成各种数据格式按要求加载
  /// </summary>
  public class SvDataProvider : IBrilazoDataProvider, IDataProvider
  {
    #region Implementation of IDataProvider

    /// <summary>
    ///   <see cref="IDataProvider" /> 派生类描述
    /// </summary>
    public string Description
    {
      get { return "一种存储矢量或栅格数据的掌图数据文件格式"; }
    }

    /// <summary>
    ///   显示 Filter 为读取掌图文件搜寻的文件类型
    /// </summary>
    public string DialogReadFilter
    {
      get { return "掌图数据|*.velritix"; }
    }

    /// <summary>
    ///   <see cref="IDataProvider" />设置显示读取文件的格式 默认为写入文件格式
    /// </summary>
    public string DialogWriteFilter
    {
      get { return "掌图数据|*.velritix"; }
    }

    /// <summary>
    ///   <see cref="IDataProvider" /> 数据读取名称
    /// </summary>
    public string Name
    {
      get { return "掌图数据"; }
    }

    public IProgressHandler ProgressHandler
    {
      get;
      set;
    }

    /// <summary>
    ///   创建,返回一个ISvDataSet的空对象
    /// </summary>
    /// <param name="fileName">路径文件名，应包括文件的完整路径在内的文件名.</param>
    public ISvDataSet Create(string fileName)
    {
      // Creating new velritix files is not supported by this provider; callers get
      // NotSupportedException.
      throw new NotSupportedException();
    }

    /// <summary>
    /// 通过文件路径打开，创建，返回掌图数据对象
    /// </summary>
    /// <param name="fileName">路径文件名，应包括文件的完整路径在内的文件名.</param>
    public ISvDataSet Open(string fileName)
    {
      // 检测掌图类型，如果是矢量转化为矢量Set，栅格转化为ISvImageSet，online 转化为 ISvOnlineSet
      ISvDataSet dataSet = null;
      // The file type decides the dataset class; any VelritixType not listed below falls through and
      // Open returns null, so callers must check for null.
      var type = BaseVelritix.GetVelritixType(fileName);
      switch (type)
      {
        case VelritixType.image:
          dataSet = new SvImageSet(fileName, ProgressHandler);
          break;
        case VelritixType.online:
          dataSet = new SvOnlineSet(fileName, ProgressHandler);
          break;
        // All vector-like types, including database-backed graphics, share SvVectorSet.
        case VelritixType.vector:
        case VelritixType.vectorbytes:
        case VelritixType.vectorbytesfts5:
        case VelritixType.graphic:
        case VelritixType.graphicbytes:
        case VelritixType.graphicbytesfts5:
          dataSet = new SvVectorSet(fileName, ProgressHandler);
          break;
      }
      return dataSet;
    }
    /// <summary>
    ///   通过文件路径打开, 返回一个 <see cref="IDataSet" />数据集.
    ///   参数 inRam 暂时不用.
    /// </summary>
    /// <param name="name">路径文件名，应包括文件的完整路径在内的文件名.</param>
    /// <param name="inram">.</param>
    public IDataSet Open(string name, bool inram)
    {
      return Open(name);
    }


    /// <summary>
    /// Explicit implementation so DotSpatial's IDataProvider.Open reaches the same type detection.
    /// </summary>
    IDataSet IDataProvider.Open(string fileName)
    {
      return Open(fileName);
    }
    #endregion
  }
}
