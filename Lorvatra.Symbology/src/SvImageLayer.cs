using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Lorvatra.Data;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// Layer for image data sets; all data loading, menus and visibility come from SvLayer.
  /// </summary>
  public class SvImageLayer : SvLayer, ISvImageLayer
  {
    private IImageSymbolizer _symbolizer;

    /// <summary>
    /// Returns null when the stored data set is not an ISvImageSet.
    /// </summary>
    public ISvImageSet DataSet
    {
      get { return base.DataSet as ISvImageSet; }
      set { base.DataSet = value; }
    }

    #region *** Constructors ***

    /// <summary>
    /// The file is opened by SvLayer through the default SvDataManager.
    /// </summary>
    public SvImageLayer( string fileName, IProgressHandler progressHandler )
      : base( fileName, progressHandler )
    {
    }

    /// <summary>
    ///     Initializes a new instance of the SvImageLayer class
    /// </summary>
    /// <param name="velritixSet">IVelritix data set</param>
    public SvImageLayer(ISvImageSet velritixSet)
      : base(velritixSet)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the SvImageLayer class
    /// </summary>
    /// <param name="velritixSet">IVelritix data set</param>
    public SvImageLayer(ISvImageSet velritixSet, ICollection<ILayer> container)
      : base(velritixSet, container)
    {
    }

    #endregion
  }
}
