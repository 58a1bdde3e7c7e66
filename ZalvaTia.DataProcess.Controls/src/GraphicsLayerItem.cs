/*
 * Base for preview items that wrap a feature symbolizer and redraw themselves when a property
 * changes. The item listens to its own PropertyChanged: any property other than Preview, Sync and
 * IsSelected triggers UpdatePreview and, while Sync is on, invalidates the map frame reached from
 * the symbolizer. UpdateProperties raises a change for each public instance property and so drives
 * that same redraw.
 */
using DotSpatial.Symbology;
using DotSpatial.Data;
using System.Drawing.Drawing2D;
using ZalvaTia.Resources;
using System.ComponentModel;
using System.Reflection;

namespace ZalvaTia.DataProcess.Controls
{
    public abstract class GraphicsLayerItem : PreviewItem
    {
        private IFeatureSymbolizer _symbolizer;
        /// <summary>
        /// 符号
        /// </summary>
        public IFeatureSymbolizer Symbolizer { get { return _symbolizer; } set { _symbolizer = value; OnPropertyChanged(); } }

        /// <summary>
        /// 类型
        /// </summary>
        public FeatureType FeatureType
        {
            get
            {
                // A null symbolizer, or one of any other type, also reports Point.
                FeatureType feature = FeatureType.Point;
                if (Symbolizer is IPointSymbolizer)
                {
                    feature = FeatureType.Point;
                }
                else if (Symbolizer is ILineSymbolizer)
                {
                    feature = FeatureType.Line;
                }
                else if (Symbolizer is IPolygonSymbolizer)
                {
                    feature = FeatureType.Polygon;
                }
                return feature;
            }
        }

        private bool _sync;
        /// <summary>
        /// 同步应用
        /// </summary>
        public bool Sync { get { return _sync; } set { _sync = value; OnPropertyChanged(); } }


        public GraphicsLayerItem() : base()
        {
            PropertyChanged += GraphicsLayerItem_PropertyChanged;
        }
        ~GraphicsLayerItem()
        {
            PropertyChanged -= GraphicsLayerItem_PropertyChanged;
        }
        private void GraphicsLayerItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Preview is excluded because UpdatePreview implementations set it, and handling
                // that change here would start another redraw on every redraw.
                case "Preview":
                case "Sync":
                case "IsSelected":
                    break;
                default:
                    UpdatePreview();

                    //绑定时会触发受影响的属性在其他界面进行显示
                    if (Sync)
                    {
                        // Without a parent map frame, the null-conditional skips the invalidation.
                        Symbolizer.ParentMapFrame()?.Invalidate();
                    }
                    break;
            }
        }

        /// <summary>
        /// 更新当前对象的所有属性
        /// </summary>
        public void UpdateProperties()
        {
            // Each raised name other than the three excluded ones runs UpdatePreview again, so one
            // call redraws the preview several times.
            foreach (var propertyInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).DistinctNames())
            {
                OnPropertyChanged(propertyInfo.Name);
            }
        }
    }
}
