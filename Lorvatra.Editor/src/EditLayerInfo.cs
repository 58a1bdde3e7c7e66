/*
 * Groups a layer with the per-feature edit records collected for it. The constructor creates the
 * list empty and exposes it directly, so callers add records to it. The layer stays null until it
 * is set.
 */
using System.Collections.Generic;
using DotSpatial.Symbology;

namespace Lorvatra.Editor
{
    public class EditLayerInfo
    {
        /// <summary>
        /// 当前被编辑的图层
        /// </summary>
        private IFeatureLayer _layer;

        /// <summary>
        /// 被编辑图层中包含的被编辑的要素
        /// </summary>
        private List<EditFeatureInfo> _featureInfos;

        public EditLayerInfo()
        {
            this._featureInfos = new List<EditFeatureInfo>();
        }

        /// <summary>
        /// 当前编辑图层
        /// </summary>
        public IFeatureLayer Layer { get { return this._layer; } set { this._layer = value; } }

        /// <summary>
        /// 被编辑图层中包含的被编辑的要素
        /// </summary>
        public List<EditFeatureInfo> FeatureInfos { get { return this._featureInfos; } }
    }
}
