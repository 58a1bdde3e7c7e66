/*
 * Four layers; each chooses a TianDiTuCQRequest template and may narrow TianDiTuCQSchema's levels.
 */
namespace BruTile.Web
{
    public enum TianDiTuCQMapType
    {
        Map,
        Satellite,
        Roads,
        DEM,
    }
}
