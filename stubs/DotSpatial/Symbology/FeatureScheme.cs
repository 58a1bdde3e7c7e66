// Stand-in for DotSpatial.Symbology.FeatureScheme (DotSpatial is not served): categories of one
// kind plus the editor settings.
using System.Collections.Generic;
using System.Linq;

namespace DotSpatial.Symbology
{
    public abstract partial class FeatureScheme<TCategory> : Descriptor, IFeatureScheme where TCategory : IFeatureCategory
    {
        public FeatureEditorSettings EditorSettings { get; set; } = new FeatureEditorSettings();

        public IList<TCategory> Categories { get; set; } = new List<TCategory>();

        public void AddCategory(TCategory category)
        {
            Categories.Add(category);
        }

        public void ClearCategories()
        {
            Categories.Clear();
        }

        public IEnumerable<IFeatureCategory> GetCategories()
        {
            return Categories.Cast<IFeatureCategory>();
        }
    }
}
