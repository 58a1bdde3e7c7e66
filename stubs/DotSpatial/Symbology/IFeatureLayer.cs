// Stand-in for DotSpatial.Symbology.IFeatureLayer (DotSpatial is not served): the layer a label
// layer belongs to; an editor reads its feature set and clears its selection.
using System.Collections.Generic;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public interface IFeatureLayer
    {
        IFeatureSet DataSet { get; }
        ICollection<IFeature> Selection { get; }
    }
}
