// Stand-in for DotSpatial.Data.DataSet (DotSpatial is not served): the common properties of a data set.
using System;
using DotSpatial.Projections;

namespace DotSpatial.Data
{
    public class DataSet : IDataSet
    {
        private Extent _extent;

        public virtual Extent Extent
        {
            get { return _extent; }
            set { _extent = value; }
        }

        public string Name { get; set; }
        public string Filename { get; set; }
        public ProjectionInfo Projection { get; set; }
        public IProgressHandler ProgressHandler { get; set; }
        public bool IsDisposed { get; private set; }

        public virtual void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
            IsDisposed = true;
        }
    }
}
