// Stand-in for DotSpatial.Symbology.ILabelSymbolizer/LabelSymbolizer (DotSpatial is not served):
// how labels are written.
namespace DotSpatial.Symbology
{
    public interface ILabelSymbolizer
    {
        float FontSize { get; set; }
    }

    public class LabelSymbolizer : Descriptor, ILabelSymbolizer
    {
        public float FontSize { get; set; } = 10;
    }
}
