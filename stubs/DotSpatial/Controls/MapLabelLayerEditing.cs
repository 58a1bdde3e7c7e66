// Stand-in for DotSpatial.Controls.MapLabelLayer (DotSpatial is not served): a map label layer is
// a label layer, shown at every scale unless dynamic visibility is on.
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    public partial interface IMapLabelLayer : ILabelLayer
    {
    }

    public partial class MapLabelLayer
    {
        public bool UseDynamicVisibility { get; set; }
    }
}
