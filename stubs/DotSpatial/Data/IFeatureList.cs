// Stand-in for DotSpatial.Data.IFeatureList (DotSpatial is not served).
using System.Collections.Generic;

namespace DotSpatial.Data
{
    public interface IFeatureList : IList<IFeature>
    {
    }
}
