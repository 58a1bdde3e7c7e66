using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// An opened vector file: its feature layer and the feature configuration of its kind.
    /// </summary>
    public interface IFeatureConversion : ILayerConversion
    {
        new IFeatureLayer Layer { get; }
        new IFeatureConfig Config { get; }
    }
}
