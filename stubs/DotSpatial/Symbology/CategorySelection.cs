// Stand-in for DotSpatial.Symbology (DotSpatial is not served): the members of categories and
// schemes that Lorvatra.Symbology calls: each category's selection symbolizer (cyan), its legend
// visibility and context menu, and the one default category a new scheme holds.
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;

namespace DotSpatial.Symbology
{
    public partial interface IFeatureCategory
    {
        bool LegendItemVisible { get; set; }
    }

    public partial interface IPointCategory
    {
        IPointSymbolizer SelectionSymbolizer { get; set; }
    }

    public partial interface ILineCategory
    {
        ILineSymbolizer SelectionSymbolizer { get; set; }
    }

    public partial interface IPolygonCategory
    {
        IPolygonSymbolizer SelectionSymbolizer { get; set; }
    }

    public abstract partial class FeatureCategory<TSymbolizer>
    {
        public bool LegendItemVisible { get; set; } = true;

        [JsonIgnore]
        public List<SymbologyMenuItem> ContextMenuItems { get; set; } = new List<SymbologyMenuItem>();
    }

    public partial class PointCategory
    {
        public IPointSymbolizer SelectionSymbolizer { get; set; } = new PointSymbolizer();
    }

    public partial class LineCategory
    {
        public ILineSymbolizer SelectionSymbolizer { get; set; } = NewSelectionSymbolizer();

        private static ILineSymbolizer NewSelectionSymbolizer()
        {
            var symbolizer = new LineSymbolizer();
            symbolizer.SetFillColor(Color.Cyan);
            return symbolizer;
        }
    }

    public partial class PolygonCategory
    {
        public IPolygonSymbolizer SelectionSymbolizer { get; set; } = NewSelectionSymbolizer();

        private static IPolygonSymbolizer NewSelectionSymbolizer()
        {
            var symbolizer = new PolygonSymbolizer();
            symbolizer.SetFillColor(Color.Cyan);
            return symbolizer;
        }
    }

    public partial interface IPointScheme
    {
        IList<IPointCategory> Categories { get; set; }
        void AddCategory(IPointCategory category);
        void ClearCategories();
    }

    public partial interface ILineScheme
    {
        IList<ILineCategory> Categories { get; set; }
        void AddCategory(ILineCategory category);
        void ClearCategories();
    }

    public partial interface IPolygonScheme
    {
        IList<IPolygonCategory> Categories { get; set; }
        void AddCategory(IPolygonCategory category);
        void ClearCategories();
    }

    public partial class PointScheme
    {
        public PointScheme()
        {
            AddCategory(new PointCategory());
        }
    }

    public partial class LineScheme
    {
        public LineScheme()
        {
            AddCategory(new LineCategory());
        }
    }

    public partial class PolygonScheme
    {
        public PolygonScheme()
        {
            AddCategory(new PolygonCategory());
        }
    }
}
