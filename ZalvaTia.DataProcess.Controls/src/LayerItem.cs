/*
 * Represents an opened layer file in a list together with its conversion. Setting FileName also
 * sets Name and Text to the bare file name. Setting Conversion notifies both property listeners
 * and ConversionChanged subscribers, and Close reaches them the same way by assigning null.
 * SetConfig loads a saved configuration into the current conversion's config and, for feature
 * layers, copies the loaded symbolizer onto the layer.
 */
using DotSpatial.Symbology;
using Lorvatra;
using System.IO;
using System.Windows;
using ZalvaTia.DataProcess.Configs;
using ZalvaTia.DataProcess.Conversions;

namespace ZalvaTia.DataProcess.Controls
{
    public delegate void ConversionChangedEventHandler(ILayerConversion conversion);

    /// <summary>
    /// 图层列表中的一项：打开的文件及其转换（图层与配置）
    /// </summary>
    public class LayerItem : BaseItem
    {
        private string _fileName;
        private ILayerConversion _conversion;

        /// <summary>
        /// 文件路径；名称与显示文本取文件名
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
                // For example, a path ending in \data\roads.shp gives Name and Text "roads.shp".
                Name = Path.GetFileName(value);
                Text = Name;
            }
        }

        /// <summary>
        /// 转换对象，设置时触发 ConversionChanged
        /// </summary>
        public ILayerConversion Conversion
        {
            get { return _conversion; }
            set
            {
                _conversion = value;
                OnPropertyChanged("Conversion");
                ConversionChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// 所属窗体，用作弹出窗体的 Owner
        /// </summary>
        public Window Owner { get; set; }

        public event ConversionChangedEventHandler ConversionChanged;

        public LayerItem()
        {
        }

        public LayerItem(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// 关闭：释放转换
        /// </summary>
        public virtual void Close()
        {
            Conversion = null;
        }

        /// <summary>
        /// 从配置文件读入转换的配置；读入了返回 true
        /// </summary>
        public virtual bool SetConfig(string configPath)
        {
            // Returns false without reading when there is no conversion, no config, or no file at
            // configPath.
            if (Conversion?.Config == null || !File.Exists(configPath))
            {
                return false;
            }
            Conversion.Config.Open(configPath);
            // Set after Open because Open overwrites properties from the file, including any saved
            // ConfigPath row; this records where the config was actually read from.
            Conversion.Config.ConfigPath = configPath;
            // A feature layer draws with the symbolizer the opened configuration holds.
            if (Conversion.Layer is IFeatureLayer layer && Conversion.Config is IFeatureConfig config)
            {
                layer.Symbolizer = config.Symbolizer;
            }
            return true;
        }
    }
}
