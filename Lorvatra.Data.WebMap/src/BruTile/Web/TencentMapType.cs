/*
 * Four Tencent layers; TencentRequest picks one URL template per value.
 */
namespace BruTile.Web
{
    public enum TencentMapType
    {
        Roads,
        Map,
        Satellite,
        Terrain
    }
}
