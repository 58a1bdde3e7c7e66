// Stand-in for DotSpatial.Symbology.PointSymbolizer (DotSpatial is not served): a list of symbols, a fill colour and a size.
using System.Drawing;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DotSpatial.Symbology
{
    public partial class PointSymbolizer : Descriptor, IPointSymbolizer
    {
        public IList<ISymbol> Symbols { get; set; } = new List<ISymbol>();

        [JsonProperty]
        private Color _fillColor = Color.Red;
        [JsonProperty]
        private Size2D _size = new Size2D(4, 4);

        public void SetFillColor(Color color) { _fillColor = color; }
        public Color GetFillColor() { return _fillColor; }
        public Size2D GetSize() { return _size; }
    }
}
