/*
 * Three Baidu layers; BaiDuRequest picks one URL template per value.
 */
namespace BruTile.Web
{
    public enum BaiDuMapType
    {
        Roads,
        Map,
        Satellite
    }
}
