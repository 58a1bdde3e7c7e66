// Stand-in for DotSpatial.Data.IDataProvider (DotSpatial is not served).
namespace DotSpatial.Data
{
    public interface IDataProvider
    {
        string Description { get; }
        string DialogReadFilter { get; }
        string DialogWriteFilter { get; }
        string Name { get; }
        IProgressHandler ProgressHandler { get; set; }
        IDataSet Open(string fileName);
    }
}
