// Stand-in for DotSpatial.Data.IDataSet (DotSpatial is not served).
using System;
using DotSpatial.Projections;

namespace DotSpatial.Data
{
    public interface IDataSet : IDisposable
    {
        Extent Extent { get; set; }
        string Name { get; set; }
        string Filename { get; set; }
        ProjectionInfo Projection { get; set; }
        IProgressHandler ProgressHandler { get; set; }
        void Close();
    }
}
