// Stand-in for DotSpatial.Symbology.FeatureEditorSettings (DotSpatial is not served): the settings
// a scheme editor keeps with a scheme.
namespace DotSpatial.Symbology
{
    public partial class FeatureEditorSettings : EditorSettings
    {
        public string FieldName { get; set; }
    }
}
