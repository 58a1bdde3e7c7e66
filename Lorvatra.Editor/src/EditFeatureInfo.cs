/*
 * Pairs a feature with the kind of edit applied to it. The feature is fixed at construction, while
 * the editing type can be changed later.
 */
using DotSpatial.Data;

namespace Lorvatra.Editor
{
    public class EditFeatureInfo
    {
        private IFeature _feature;
        private EditingType _editingType;

        public EditFeatureInfo(IFeature ft, EditingType editingType)
        {
            this._feature = ft;
            this._editingType = editingType;
        }

        public IFeature Feature { get { return this._feature; } }

        public EditingType EditingType { get { return this._editingType; } set { this._editingType = value; } }
    }
}
