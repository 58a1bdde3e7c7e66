// Stand-in for DotSpatial.Symbology.PointSymbolizer (DotSpatial is not served): a list of symbols, a fill colour and a size.
using System.Drawing;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace DotSpatial.Symbology
{
    public partial class PointSymbolizer : Descriptor, IPointSymbolizer
    {
        public IList<ISymbol> Symbols { get; set; } = new List<ISymbol>();

        [JsonProperty]
        private Color _fillColor = Color.Red;
        [JsonProperty]
        private Size2D _size = new Size2D(4, 4);

        // With symbols, size and colour are the symbols' own (SetSize gives every symbol the size,
        // SetFillColor every coloured symbol the colour); without, the symbolizer's.
        public void SetFillColor(Color color)
        {
            _fillColor = color;
            foreach (var symbol in Symbols.OfType<IColorable>()) symbol.Color = color;
        }

        public Color GetFillColor()
        {
            var colorable = Symbols.OfType<IColorable>().FirstOrDefault();
            return colorable != null ? colorable.Color : _fillColor;
        }

        public void SetSize(Size2D size)
        {
            _size = size;
            foreach (var symbol in Symbols) symbol.Size = new Size2D(size.Width, size.Height);
        }

        public Size2D GetSize()
        {
            if (Symbols.Count == 0) return _size;
            return new Size2D(Symbols.Max(s => s.Size.Width), Symbols.Max(s => s.Size.Height));
        }
    }
}
