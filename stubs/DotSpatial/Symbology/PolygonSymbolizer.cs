// Stand-in for DotSpatial.Symbology.PolygonSymbolizer (DotSpatial is not served): a fill colour.
using System.Drawing;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial class PolygonSymbolizer : Descriptor, IPolygonSymbolizer
    {
        [JsonProperty]
        private Color _fillColor = Color.Gray;

        public void SetFillColor(Color color) { _fillColor = color; }
        public Color GetFillColor() { return _fillColor; }
    }
}
