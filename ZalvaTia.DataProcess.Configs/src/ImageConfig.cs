/*
 * Raster layer configuration that adds a no-data value, notifying listeners on each assignment.
 */
namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 栅格图层配置
    /// </summary>
    public class ImageConfig : LayerConfig, IImageConfig
    {
        private int _noData;

        /// <summary>
        /// 非数据值
        /// </summary>
        public int NoData { get => _noData; set { _noData = value; OnPropertyChanged(nameof(NoData)); } }
    }
}
