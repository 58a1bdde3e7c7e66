// Stand-in for DotSpatial.Data.IProgressHandler (DotSpatial is not served).
namespace DotSpatial.Data
{
    public interface IProgressHandler
    {
        void Progress(string key, int percent, string message);
    }
}
