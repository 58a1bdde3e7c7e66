// Stand-in for DotSpatial.Symbology.ILabelLayer and the label and feature layer members the label
// editor uses (DotSpatial is not served): a feature layer's labels, their font, shadow, halo and
// border, and the scale range they show in. Nothing is drawn.
using System;
using System.Drawing;
using DotSpatial.Data;

namespace DotSpatial.Symbology
{
    public interface ILabelLayer : ICloneable
    {
        ILabelSymbolizer Symbolizer { get; set; }
        ILabelScheme Symbology { get; set; }
        IFeatureLayer FeatureLayer { get; set; }
        bool UseDynamicVisibility { get; set; }
        double MaxVisibilityScaleFactor { get; set; }
        double MinVisibilityScaleFactor { get; set; }
        void CreateLabels();
    }

    public partial interface ILabelSymbolizer
    {
        string FontFamily { get; set; }
        FontStyle FontStyle { get; set; }
        bool BorderVisible { get; set; }
        bool DropShadowEnabled { get; set; }
        Color DropShadowColor { get; set; }
        PointF DropShadowPixelOffset { get; set; }
        bool HaloEnabled { get; set; }
        Color HaloColor { get; set; }
    }

    public partial class LabelSymbolizer
    {
        public string FontFamily { get; set; } = "Arial";
        public FontStyle FontStyle { get; set; } = FontStyle.Regular;
        public bool BorderVisible { get; set; }
        public bool DropShadowEnabled { get; set; }
        public Color DropShadowColor { get; set; } = Color.FromArgb(20, 0, 0, 0);
        public PointF DropShadowPixelOffset { get; set; } = new PointF(2f, 2f);
        public bool HaloEnabled { get; set; }
        public Color HaloColor { get; set; } = Color.White;
    }

    public partial interface IFeatureLayer
    {
        IFeatureScheme Symbology { get; set; }
        ILabelLayer LabelLayer { get; set; }
        IFrame MapFrame { get; set; }
    }

    public abstract partial class FeatureLayer
    {
        public ILabelLayer LabelLayer { get; set; }
    }
}
