// Stand-in for DotSpatial.Symbology.ISymbol and SymbolType (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public enum SymbolType
    {
        Simple,
        Picture
    }

    public partial interface ISymbol
    {
        SymbolType SymbolType { get; }
    }
}
