// Stand-in for DotSpatial.Symbology's symbolizer interfaces (DotSpatial is not served).
using System.Collections.Generic;
using System.Drawing;

namespace DotSpatial.Symbology
{
    public partial interface IFeatureSymbolizer
    {
    }

    public partial interface IPointSymbolizer : IFeatureSymbolizer
    {
        IList<ISymbol> Symbols { get; set; }
        void SetFillColor(Color color);
        Color GetFillColor();
        void SetSize(Size2D size);
        Size2D GetSize();
    }

    public partial interface ILineSymbolizer : IFeatureSymbolizer
    {
        void SetFillColor(Color color);
        Color GetFillColor();
        void SetWidth(double width);
        double GetWidth();
    }

    public partial interface IPolygonSymbolizer : IFeatureSymbolizer
    {
        void SetFillColor(Color color);
        Color GetFillColor();
    }
}
