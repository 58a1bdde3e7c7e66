using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// An opened source file: its map layer and the configuration made for it.
    /// </summary>
    public interface ILayerConversion
    {
        ILayer Layer { get; }
        ILayerConfig Config { get; }
    }
}
