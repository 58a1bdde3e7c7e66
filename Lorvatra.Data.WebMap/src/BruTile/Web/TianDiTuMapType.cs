/*
 * Four layers; TianDiTuRequest picks one URL template per value.
 */
namespace BruTile.Web
{
    public enum TianDiTuMapType
    {
        PlaceName,
        Map,
        Satellite,
        Boundary,
    }
}
