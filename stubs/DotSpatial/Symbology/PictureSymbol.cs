// Stand-in for DotSpatial.Symbology.PictureSymbol (DotSpatial is not served): a picture given by a
// file name or as a Base64 string.
namespace DotSpatial.Symbology
{
    public partial class PictureSymbol : Descriptor, ISymbol
    {
        public SymbolType SymbolType => SymbolType.Picture;
        public string ImageFilename { get; set; }
        public string ImageBase64String { get; set; }
    }
}
