/*
 * Three layers; each chooses a TianDiTuSCRequest template and may narrow TianDiTuSCSchema's
 * levels.
 */
namespace BruTile.Web
{
    public enum TianDiTuSCMapType
    {
        Map,
        Satellite,
        Roads
    }
}
