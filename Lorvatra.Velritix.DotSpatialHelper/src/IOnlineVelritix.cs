namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Online tile package.
    /// </summary>
    public interface IOnlineVelritix : IDsVelritix
    {
    }
}
