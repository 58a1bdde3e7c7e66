/*
 * Three Amap layers; AmapRequest picks one URL template per value.
 */
namespace BruTile.Web
{
    public enum AmapMapType
    {
        Roads,
        Map,
        Satellite
    }
}
