using DotSpatial.Controls;
using DotSpatial.Symbology;
using ZalvaTia.Resources;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 数据集配置文件接口模型
    /// </summary>
    public interface IConfig : IBaseCopy
    {
        /// <summary>
        /// Returns null when the layer or its projection file cannot be found.
        /// </summary>
        ProjectionClass GetProjection(string layerPath);
        /// <summary>
        /// 保存为...
        /// </summary>
        /// <param name="destFileName"></param>
        void SaveAs(string destFileName);

        /// <summary>
        /// Loads values into an object that already exists instead of creating a new one.
        /// </summary>
        void Open(string fileName);
    }

    /// <summary>
    /// 图层配置文件接口
    /// </summary>
    public interface ILayerConfig : IConfig
    {
        /// <summary>
        /// 增量
        /// </summary>
        double increment { get; set; }
        /// <summary>
        /// 图层路径
        /// </summary>
        string LayerPath { get; set; }
        /// <summary>
        /// 配置文件路径
        /// </summary>
        string ConfigPath { get; set; }
        /// <summary>
        /// 输出路径
        /// </summary>
        string OutPath { get; set; }
        /// <summary>
        /// 最大层级
        /// </summary>
        int MaxLevel { get; set; }
        /// <summary>
        /// 最小层级
        /// </summary>
        int MinLevel { get; set; }
        /// <summary>
        /// 快速模式
        /// </summary>
        bool UseFastMode { get; set; }
        /// <summary>
        /// Returned by GetProjection and set by callers; it is not written by SaveAs.
        /// </summary>
        ProjectionClass Projection { get; set; }
    }
    /// <summary>
    /// 要素类配置文件接口
    /// </summary>
    public interface IFeatureConfig : ILayerConfig
    {
        /// <summary>
        /// 数据集的属性是否可以编辑
        /// </summary>
        bool IsEditable { get; set; }

        /// <summary>
        /// 是否开启字节码
        /// </summary>
        bool IsByte { get; set; }

        /// <summary>
        /// 是否开启可读
        /// </summary>
        bool IsFTS { get; set; }

        /// <summary>
        /// 字段种类项
        /// </summary>
        FieldConfigCollection FieldConfigs { get; set; }
        /// <summary>
        /// 设置标注
        /// </summary>
        IMapLabelLayer MapLabelLayer { get; set; }
        /// <summary>
        /// 符号化
        /// </summary>
        IFeatureSymbolizer Symbolizer { get; set; }

        /// <summary>
        /// 设置符号化配置
        /// </summary>
        IFeatureScheme Symbology { get; set; }
    }
    /// <summary>
    /// 点图层配置文件接口
    /// </summary>
    public interface IPointConfig : IFeatureConfig
    {
        /// <summary>
        /// These "new" members narrow the feature-config types to point types; the base-interface
        /// members still exist for callers typed as IFeatureConfig.
        /// </summary>
        new IPointSymbolizer Symbolizer { get; set; }
        new IPointScheme Symbology { get; set; }
    }
    /// <summary>
    /// 线图层配置文件接口
    /// </summary>
    public interface ILineConfig : IFeatureConfig
    {
        new ILineSymbolizer Symbolizer { get; set; }
        new ILineScheme Symbology { get; set; }
    }
    /// <summary>
    /// 面图层配置文件接口
    /// </summary>
    public interface IPolygonConfig : IFeatureConfig
    {
        new IPolygonSymbolizer Symbolizer { get; set; }
        new IPolygonScheme Symbology { get; set; }
    }
    /// <summary>
    /// 栅格类配置文件接口
    /// </summary>
    public interface IImageConfig : ILayerConfig
    {
        /// <summary>
        /// 非数据设置接口
        /// </summary>
        int NoData { get; set; }
    }
}
