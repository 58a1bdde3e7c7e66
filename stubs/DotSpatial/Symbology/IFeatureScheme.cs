// Stand-in for DotSpatial.Symbology's feature scheme interfaces (DotSpatial is not served).
using System.Collections.Generic;

namespace DotSpatial.Symbology
{
    public interface IFeatureScheme
    {
        FeatureEditorSettings EditorSettings { get; set; }
        IEnumerable<IFeatureCategory> GetCategories();
    }

    public interface IPointScheme : IFeatureScheme
    {
    }

    public interface ILineScheme : IFeatureScheme
    {
    }

    public interface IPolygonScheme : IFeatureScheme
    {
    }
}
