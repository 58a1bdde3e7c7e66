// Stand-in for DotSpatial.Symbology.FeatureEditorSettings (DotSpatial is not served): the settings
// a scheme editor keeps with a scheme.
namespace DotSpatial.Symbology
{
    public class FeatureEditorSettings : Descriptor
    {
        public string FieldName { get; set; }
    }
}
