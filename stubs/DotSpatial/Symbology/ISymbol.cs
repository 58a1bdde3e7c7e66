// Stand-in for DotSpatial.Symbology.ISymbol and SymbolType (DotSpatial is not served).
namespace DotSpatial.Symbology
{
    public enum SymbolType
    {
        Simple,
        Picture,
        Character,
        Custom
    }

    public partial interface ISymbol
    {
        SymbolType SymbolType { get; }
    }
}
