using System.Collections.Generic;
using System.Data;
using DotSpatial.Data;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Vector package: its features are stored in the geometry and attribute tables. The index of
    /// RemoveAt and EditGeometry is the feature's position in the store.
    /// </summary>
    public interface IVectorVelritix : IDsVelritix
    {
        FeatureType GetFeatureType();
        List<IFeature> GetFeatures(DataTable dataTable, string filterExpression, Extent extent);
        void AddFeature(IFeature feature);
        void RemoveAt(int index);
        void EditGeometry(int index, IGeometry geometry);
    }
}
