// Stand-in for DotSpatial.Data.ProgressMeter (DotSpatial is not served): holds the progress handler
// that a layer reports to.
namespace DotSpatial.Data
{
    public class ProgressMeter
    {
        public ProgressMeter(IProgressHandler progressHandler)
        {
            ProgressHandler = progressHandler;
        }

        public IProgressHandler ProgressHandler { get; set; }
    }
}
