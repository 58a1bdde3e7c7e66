using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Controls;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// Feature layer over a vector package; the point and polygon layers derive from it. It is the
  /// map's vector layer that the editor and the report work on.
  /// </summary>
  public abstract class SvVectorLayer : FeatureLayer, ISvMapVectorLayer
  {
    protected SvVectorLayer(ISvVectorSet inFeatureSet)
      : base(inFeatureSet)
    {
    }

    protected SvVectorLayer(ISvVectorSet inFeatureSet, ICollection<ILayer> container, IProgressHandler progressHandler)
      : base(inFeatureSet, container, progressHandler)
    {
    }

    /// <summary>
    /// Returns null when the stored data set is not an ISvVectorSet.
    /// </summary>
    public new ISvVectorSet DataSet
    {
      get { return base.DataSet as ISvVectorSet; }
      set { base.DataSet = value; }
    }
  }
}
