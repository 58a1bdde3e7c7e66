using System.IO;
using DotSpatial.Data;
using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Base of the conversions: opens a source file as a layer with its configuration.
    /// </summary>
    public abstract class LayerConversion : ILayerConversion
    {
        public ILayer Layer { get; protected set; }
        public ILayerConfig Config { get; protected set; }

        /// <summary>
        /// A command-line field as a file name or text: the blanks and double quotes around it are
        /// dropped.
        /// </summary>
        public static string TmpStringToFileName(string tmpString)
        {
            return tmpString.Trim().Trim('"').Trim();
        }

        /// <summary>
        /// Opens a shapefile as a FeatureConversion; other files give null.
        /// </summary>
        public static ILayerConversion OpenFile(string fileName, IProgressHandler progressHandler)
        {
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".shp":
                    return new FeatureConversion(Shapefile.OpenFile(fileName, progressHandler));
                default:
                    return null;
            }
        }
    }
}
