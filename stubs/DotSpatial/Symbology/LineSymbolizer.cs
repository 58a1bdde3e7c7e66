// Stand-in for DotSpatial.Symbology.LineSymbolizer (DotSpatial is not served): a colour and a width.
using System.Drawing;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial class LineSymbolizer : Descriptor, ILineSymbolizer
    {
        [JsonProperty]
        private Color _fillColor = Color.Black;
        [JsonProperty]
        private double _width = 1;

        public void SetFillColor(Color color) { _fillColor = color; }
        public Color GetFillColor() { return _fillColor; }
        public void SetWidth(double width) { _width = width; }
        public double GetWidth() { return _width; }
    }
}
