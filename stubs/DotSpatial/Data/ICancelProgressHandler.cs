// Stand-in for DotSpatial.Data.ICancelProgressHandler (DotSpatial is not served).
namespace DotSpatial.Data
{
    public interface ICancelProgressHandler : IProgressHandler
    {
        bool Cancel { get; }
    }
}
