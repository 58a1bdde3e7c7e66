using System.ComponentModel;
using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// Polygon layer over an ISvVectorSet; construction throws for any feature type other than
  /// polygon.
  /// </summary>
  public class SvPolygonLayer : SvVectorLayer, IPolygonLayer
  {
    /// <summary>
    /// Uses the one-argument base constructor, so no container and no progress handler are passed.
    /// </summary>
    public SvPolygonLayer(ISvVectorSet inFeatureSet)
      : base(inFeatureSet)
    {
      Configure(inFeatureSet);
    }

    public SvPolygonLayer(ISvVectorSet inFeatureSet, IProgressHandler progressHandler)
      : base(inFeatureSet, null, progressHandler)
    {
      Configure(inFeatureSet);
    }

    public SvPolygonLayer(ISvVectorSet inFeatureSet, ICollection<ILayer> container, IProgressHandler progressHandler)
      : base(inFeatureSet, container, progressHandler)
    {
      Configure(inFeatureSet);
    }

    /// <summary>
    ///     This configures the selection, sets the default configure status,
    ///     but leaves the control in the default scheme with the default symbol.
    /// </summary>
    /// <param name="inFeatureSet">A PolygonFeatureSet for the layer to configure around.</param>
    private void Configure(IFeatureSet inFeatureSet)
    {
      // Runs after the base constructor has finished, so the base layer is already built when this
      // throws.
      if (inFeatureSet.FeatureType != FeatureType.Polygon)
      {
        throw new PolygonFeatureTypeException();
      }

      // Uses DataSet set by the base constructor. A scheme found by SchemeHelper takes precedence;
      // otherwise a new default PolygonScheme is used. Unlike the point layer, no extent is set
      // here.
      IFeatureScheme scheme = SchemeHelper.GetFeatureScheme(DataSet.Velritix);
      if (scheme != null)
      {
        Symbology = scheme as IPolygonScheme;
      }
      else
      {
        Symbology = new PolygonScheme();
      }
    }
    /// <summary>
    ///     Gets or sets the symbolic characteristics for the regular polygons
    ///     when the selection mode dictates that the selected items should appear differently.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets or sets the symbolic characteristics for the regular polygons in this layer or symbol class")]
    [ShallowCopy]
    public new IPolygonSymbolizer SelectionSymbolizer
    {
      // Returns null when the base symbolizer is not an IPolygonSymbolizer.
      get { return base.SelectionSymbolizer as IPolygonSymbolizer; }
      set { base.SelectionSymbolizer = value; }
    }

    /// <summary>
    ///     Gets the symbolic characteristics of this layer or symbol class for the regular polygons.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets or sets the symbolic characteristics for the regular polygons in this layer or symbol class")]
    [ShallowCopy]
    public new IPolygonSymbolizer Symbolizer
    {
      get { return base.Symbolizer as IPolygonSymbolizer; }
      set { base.Symbolizer = value; }
    }

    /// <summary>
    ///     Gets or sets the scheme describing how to symbolize this polygon layer.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets or sets the entire scheme to use for symbolizing this polygon layer.")]
    [Serialize("Symbology")]
    public new IPolygonScheme Symbology
    {
      get { return base.Symbology as IPolygonScheme; }
      set { base.Symbology = value; }
    }
  }
}
