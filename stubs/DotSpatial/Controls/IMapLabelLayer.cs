// Stand-in for DotSpatial.Controls.IMapLabelLayer/MapLabelLayer (DotSpatial is not served): the
// labels of a feature layer. Drawing is left out: CreateLabels has nothing to lay out.
using DotSpatial.Serialization;
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    public partial interface IMapLabelLayer
    {
        IFeatureLayer FeatureLayer { get; set; }
        ILabelSymbolizer Symbolizer { get; set; }
        void CreateLabels();
    }

    public partial class MapLabelLayer : Descriptor, IMapLabelLayer
    {
        [ShallowCopy]
        public IFeatureLayer FeatureLayer { get; set; }
        public ILabelSymbolizer Symbolizer { get; set; } = new LabelSymbolizer();

        public void CreateLabels()
        {
        }
    }
}
