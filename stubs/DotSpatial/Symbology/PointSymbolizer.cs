// Stand-in for DotSpatial.Symbology.PointSymbolizer (DotSpatial is not served): a list of symbols.
using System.Collections.Generic;

namespace DotSpatial.Symbology
{
    public partial class PointSymbolizer : Descriptor, IPointSymbolizer
    {
        public IList<ISymbol> Symbols { get; set; } = new List<ISymbol>();
    }
}
