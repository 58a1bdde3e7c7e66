using System.Collections.Generic;
using System.ComponentModel;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// Point layer over an ISvVectorSet; construction throws for polygon or line data.
  /// </summary>
  public class SvPointLayer : SvVectorLayer, IPointLayer
  {
    /// <summary>
    /// Passes a null progress handler.
    /// </summary>
    public SvPointLayer(ISvVectorSet inFeatureSet)
      : this(inFeatureSet, null)
    {
    }

    public SvPointLayer(ISvVectorSet inFeatureSet, IProgressHandler progressHandler)
      : base(inFeatureSet, null, progressHandler)
    {
      Configure(inFeatureSet);
    }

    public SvPointLayer(ISvVectorSet inFeatureSet, ICollection<ILayer> container, IProgressHandler progressHandler)
      : base(inFeatureSet, container, progressHandler)
    {
      Configure(inFeatureSet);
    }

    /// <summary>
    ///     This configures the selection, sets the default configure status,
    ///     but leaves the control in the default scheme with the default symbol.
    /// </summary>
    /// <param name="inFeatureSet">A point feature set for the layer to configure around.</param>
    private void Configure(IFeatureSet inFeatureSet)
    {
      // Only polygon and line sets are rejected; every other feature type is accepted as points.
      switch (inFeatureSet.FeatureType)
      {
        case FeatureType.Polygon:
        case FeatureType.Line:
          throw new PointFeatureTypeException();
      }
      // An empty set gets an empty extent. A single point has zero size, so it is widened by 10 on
      // each side, e.g. a point at (5,5) gives the extent (-5,-5) to (15,15).
      if (inFeatureSet.NumRows() == 0)
      {
        MyExtent = new Extent();
      }
      else if (inFeatureSet.NumRows() == 1)
      {
        // Copied so that expanding it leaves the feature set's own extent unchanged.
        MyExtent = inFeatureSet.Extent.Copy();
        MyExtent.ExpandBy(10, 10);
      }
      else
      {
        MyExtent = inFeatureSet.Extent.Copy();
      }

      // Uses DataSet set by the base constructor. A scheme found by SchemeHelper takes precedence;
      // otherwise a new default PointScheme is used.
      IFeatureScheme scheme = SchemeHelper.GetFeatureScheme(DataSet.Velritix);
      if (scheme != null)
      {
        Symbology = scheme as IPointScheme;
      }
      else 
      {
        Symbology = new PointScheme();
      }
    }

    /// <summary>
    ///     Gets or sets the characteristics to use for drawing selected features.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets or sets the symbolic characteristics to use for the selected features.")]
    [ShallowCopy]
    public new IPointSymbolizer SelectionSymbolizer
    {
      // Returns null when the base symbolizer is not an IPointSymbolizer.
      get { return base.SelectionSymbolizer as IPointSymbolizer; }
      set { base.SelectionSymbolizer = value; }
    }

    /// <summary>
    ///     Gets or sets the symbolic characteristics for this point layer.  This allows easy extraction
    ///     of the default styling information that is used whenever the application of individual styling
    ///     does not apply.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets or sets the symbolic characteristics for this layer.")]
    [ShallowCopy]
    public new IPointSymbolizer Symbolizer
    {
      get { return base.Symbolizer as IPointSymbolizer; }
      set { base.Symbolizer = value; }
    }

    /// <summary>
    ///     Gets the currently applied scheme.
    /// </summary>
    [Category("Appearance")]
    [Description("Gets the currently applied scheme.")]
    [Serialize("Symbology")]
    public new IPointScheme Symbology
    {
      get { return base.Symbology as IPointScheme; }
      set { base.Symbology = value; }
    }
  }
}
