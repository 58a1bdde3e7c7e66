// Stand-in for DotSpatial.Symbology.ILabelSymbolizer/LabelSymbolizer (DotSpatial is not served):
// how labels are written.
namespace DotSpatial.Symbology
{
    public partial interface ILabelSymbolizer
    {
        float FontSize { get; set; }
    }

    public partial class LabelSymbolizer : Descriptor, ILabelSymbolizer
    {
        public float FontSize { get; set; } = 10;
    }
}
