namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Image tile package.
    /// </summary>
    public interface IImageVelritix : IDsVelritix
    {
    }
}
