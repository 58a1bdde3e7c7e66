using DotSpatial.Data;
using Lorvatra.Velritix.DotSpatialHelper;

namespace Lorvatra.Data
{
    /// <summary>
    /// Velritix is redeclared as IVectorVelritix, hiding the base ISvDataSet property.
    /// </summary>
    public interface ISvVectorSet : ISvDataSet, IDataSet, IFeatureSet
    {
        new IVectorVelritix Velritix { get; set; }

        /// <param name="force">Reload feature even updated.</param>
        void ReLoadFeatures(bool force = false);
        /// <summary>
        /// Returns the number of features loaded for the given extent.
        /// </summary>
        int ReLoadFeaturesByExtent(Extent extent);
        /// <summary>
        /// Returns the number of features loaded that match the filter expression.
        /// </summary>
        int ReLoadFeaturesByFilter(string filterExpression);
    }
}
