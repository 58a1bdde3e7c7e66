// Stand-in for DotSpatial.Symbology.ISymbol and SymbolType (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public enum SymbolType
    {
        Simple,
        Picture
    }

    public interface ISymbol
    {
        SymbolType SymbolType { get; }
    }
}
