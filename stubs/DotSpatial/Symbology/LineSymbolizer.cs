// Stand-in for DotSpatial.Symbology.LineSymbolizer (DotSpatial is not served): a colour and a width,
// got and set through its strokes (the symbolizer's own without strokes).
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial class LineSymbolizer : Descriptor, ILineSymbolizer
    {
        [JsonProperty]
        private Color _fillColor = Color.Black;
        [JsonProperty]
        private double _width = 1;

        public void SetFillColor(Color color) { _fillColor = color; foreach (var stroke in Strokes.OfType<ISimpleStroke>()) stroke.Color = color; }
        public Color GetFillColor() { return Strokes.OfType<ISimpleStroke>().FirstOrDefault()?.Color ?? _fillColor; }
        public void SetWidth(double width) { _width = width; foreach (var stroke in Strokes.OfType<ISimpleStroke>()) stroke.Width = width; }
        public double GetWidth() { return Strokes.OfType<ISimpleStroke>().FirstOrDefault()?.Width ?? _width; }
    }
}
