// Stand-in for DotSpatial.Symbology.IImageSymbolizer (DotSpatial is not served): named as a field
// type only.
namespace DotSpatial.Symbology
{
    public interface IImageSymbolizer
    {
    }
}
