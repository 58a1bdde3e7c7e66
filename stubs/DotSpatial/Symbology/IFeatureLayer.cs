// Stand-in for DotSpatial.Symbology.IFeatureLayer (DotSpatial is not served): a layer over a
// feature set, drawn with its symbolizer; also the layer a label layer belongs to. An editor
// reads its feature set and clears its selection.
using System.Collections.Generic;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public partial interface IFeatureLayer : ILayer
    {
        IFeatureSet DataSet { get; }
        IFeatureSymbolizer Symbolizer { get; set; }
        ICollection<IFeature> Selection { get; }
    }
}
