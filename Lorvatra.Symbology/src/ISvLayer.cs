using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// A map layer over a package data set.
  /// </summary>
  public interface ISvLayer : ILayer
  {
    ISvDataSet DataSet { get; set; }
    float Opacity { get; set; }
  }

  public interface ISvImageLayer : ISvLayer
  {
    new ISvImageSet DataSet { get; set; }
  }

  public interface ISvOnlineLayer : ISvLayer
  {
    new ISvOnlineSet DataSet { get; set; }
  }

  /// <summary>
  /// Layer actions of the host, with the transparency dialog the layer menu asks for.
  /// </summary>
  public interface ISvLayerActions : ILayerActions
  {
    void SetTransparency(ISvLayer layer);
  }
}
