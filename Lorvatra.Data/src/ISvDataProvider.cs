using DotSpatial.Data;

namespace Lorvatra.Data
{
    // http://dotspatial.codeplex.com/wikipage?title=Data%20Provider

    public interface ISvDataProvider : IDataProvider
    {
        ISvDataSet Create(string fileName);
        /// <summary>
        /// Same contract as IBrilazoDataProvider, both returning ISvDataSet from a file name.
        /// </summary>
        ISvDataSet Open(string fileName);
    }
}
