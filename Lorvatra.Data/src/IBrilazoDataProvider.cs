using DotSpatial.Data;

namespace Lorvatra.Data
{
    // http://dotspatial.codeplex.com/wikipage?title=Data%20Provider

    /// <summary>
    /// For Lorvatra.
    /// </summary>
    public interface IBrilazoDataProvider : IDataProvider
    {
        ISvDataSet Create(string fileName);
        /// <summary>
        /// Open and Create both hand back the Lorvatra data set contract, not the plain DotSpatial
        /// one.
        /// </summary>
        ISvDataSet Open(string fileName);
    }
}
