/*
 * Names 21 tile source choices in one enum. They are grouped by name prefix (Amap, Baidu, Google,
 * MapWorld, MapWorldSC and Tencent), with three or four layers each.
 */
namespace Lorvatra.Data.WebMap
{
    public enum CommonTileSourceType
    {
        AmapMap,
        AmapRoads,
        AmapSatellite,
        BaiduMap,
        BaiduRoads,
        BaiduSatellite,
        GoogleLabels,
        GoogleMap,
        GoogleSatellite,
        GoogleTerrain,
        MapWorldBoundary,
        MapWorldMap,
        MapWorldPlaceName,
        MapWorldSatellite,
        MapWorldSCMap,
        MapWorldSCRoads,
        MapWorldSCSatellite,
        TencentMap,
        TencentRoads,
        TencentSatellite,
        TencentTerrain,
    }
}
