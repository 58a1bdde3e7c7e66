// Stand-in for DotSpatial.Symbology's feature scheme interfaces (DotSpatial is not served).
using System.Collections.Generic;

namespace DotSpatial.Symbology
{
    public partial interface IFeatureScheme
    {
        FeatureEditorSettings EditorSettings { get; set; }
        IEnumerable<IFeatureCategory> GetCategories();
    }

    public partial interface IPointScheme : IFeatureScheme
    {
    }

    public partial interface ILineScheme : IFeatureScheme
    {
    }

    public partial interface IPolygonScheme : IFeatureScheme
    {
    }
}
