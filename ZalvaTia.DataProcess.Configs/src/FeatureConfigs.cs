/*
 * Gives each feature geometry its own configuration class. The generic base fills Symbology with a
 * fresh empty scheme of the given type and gives every new config an empty MapLabelLayer. The
 * point, line and polygon classes then expose the inherited Symbolizer and Symbology through their
 * typed interfaces by casting.
 */
using DotSpatial.Controls;
using DotSpatial.Symbology;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 某一要素类型的配置：新建时带该类型的空符号化与标注
    /// </summary>
    public abstract class FeatureConfig<TScheme> : FeatureConfig where TScheme : IFeatureScheme, new()
    {
        protected FeatureConfig()
        {
            Symbology = new TScheme();
            MapLabelLayer = new MapLabelLayer();
        }
    }

    /// <summary>
    /// 点图层配置
    /// </summary>
    public class PointConfig : FeatureConfig<PointScheme>, IPointConfig
    {
        /// <summary>
        /// The typed getters cast the inherited values, so they throw InvalidCastException if a
        /// symbolizer or scheme of another geometry was stored; the setters write straight to the
        /// inherited property.
        /// </summary>
        IPointSymbolizer IPointConfig.Symbolizer { get => (IPointSymbolizer)Symbolizer; set => Symbolizer = value; }
        IPointScheme IPointConfig.Symbology { get => (IPointScheme)Symbology; set => Symbology = value; }
    }

    /// <summary>
    /// 线图层配置
    /// </summary>
    public class LineConfig : FeatureConfig<LineScheme>, ILineConfig
    {
        ILineSymbolizer ILineConfig.Symbolizer { get => (ILineSymbolizer)Symbolizer; set => Symbolizer = value; }
        ILineScheme ILineConfig.Symbology { get => (ILineScheme)Symbology; set => Symbology = value; }
    }

    /// <summary>
    /// 面图层配置
    /// </summary>
    public class PolygonConfig : FeatureConfig<PolygonScheme>, IPolygonConfig
    {
        IPolygonSymbolizer IPolygonConfig.Symbolizer { get => (IPolygonSymbolizer)Symbolizer; set => Symbolizer = value; }
        IPolygonScheme IPolygonConfig.Symbology { get => (IPolygonScheme)Symbology; set => Symbology = value; }
    }
}
