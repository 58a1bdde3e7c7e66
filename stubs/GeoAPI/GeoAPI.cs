// Stand-in for GeoAPI: the namespace that the callers import. Its interfaces are NetTopologySuite 2's
// classes, named by the global usings of GeoAPI.props.
namespace GeoAPI.Geometries
{
}
