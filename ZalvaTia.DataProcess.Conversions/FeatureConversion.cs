using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// A vector file as a feature layer of its kind (point, line or polygon) with the matching
    /// configuration, which holds the layer's symbolizer; and the cutting of such a file into a
    /// tile package.
    /// </summary>
    public class FeatureConversion : LayerConversion, IFeatureConversion
    {
        public FeatureConversion(IFeatureSet featureSet)
        {
            FeatureLayer layer;
            FeatureConfig config;
            switch (featureSet.FeatureType)
            {
                case FeatureType.Point:
                case FeatureType.MultiPoint:
                    layer = new PointLayer(featureSet);
                    config = new PointConfig();
                    break;
                case FeatureType.Line:
                    layer = new LineLayer(featureSet);
                    config = new LineConfig();
                    break;
                default:
                    layer = new PolygonLayer(featureSet);
                    config = new PolygonConfig();
                    break;
            }
            config.LayerPath = featureSet.Filename;
            // One field per column; its caption starts as its name (a field needs one to be saved and shown).
            foreach (System.Data.DataColumn column in featureSet.DataTable.Columns)
                config.FieldConfigs.Add(new FieldConfig { Name = column.ColumnName, Caption = column.ColumnName, FieldType = column.DataType });
            config.Symbolizer = layer.Symbolizer;
            // The layer draws and labels with the configuration's scheme and label layer, so what
            // the symbology and label dialogs edit is what the configuration saves and opens.
            layer.Symbology = config.Symbology;
            layer.LabelLayer = config.MapLabelLayer;
            config.MapLabelLayer.FeatureLayer = layer;
            Layer = layer;
            Config = config;
        }

        public new IFeatureLayer Layer
        {
            get { return (IFeatureLayer)base.Layer; }
            protected set { base.Layer = value; }
        }

        public new IFeatureConfig Config
        {
            get { return (IFeatureConfig)base.Config; }
            protected set { base.Config = value; }
        }

        /// <summary>
        /// 矢量切片, with the arguments of ImageConversion.WriteTilesToVelritix (leaveout is not
        /// used: features have no white border). The tiles cover the features' extent and show
        /// them in their layer's colours and widths.
        /// </summary>
        public static void WriteTilesToVelritix(string fileName, string velritixPath, string baseKey, string name, int tileSize,
            int maxLevel, int leaveout, int minLevel, int offsetX, int offsetY, bool blCoordinate, double dpt, IProgressHandler progressHandler)
        {
            var conversion = (IFeatureConversion)OpenFile(fileName, progressHandler);
            using ((IDisposable)conversion.Layer)
            {
                IFeatureSet featureSet = conversion.Layer.DataSet;
                Extent extent = featureSet.Extent;
                var writer = new TilePackageWriter
                {
                    Name = name, BaseKey = baseKey, TileSize = tileSize, MinLevel = minLevel, MaxLevel = maxLevel, Resolution = dpt,
                    OffsetX = offsetX, OffsetY = offsetY, BLCoordinate = blCoordinate,
                    Wkt = featureSet.Projection != null ? featureSet.Projection.ToEsriString() : string.Empty,
                    XMin = extent.MinX, YMin = extent.MinY, XMax = extent.MaxX, YMax = extent.MaxY,
                    DrawTile = (graphics, left, top, resolution) => DrawFeatures(graphics, conversion.Layer, left, top, resolution, tileSize)
                };
                writer.Write(velritixPath, progressHandler);
            }
        }

        private static void DrawFeatures(Graphics graphics, IFeatureLayer layer, double left, double top, double resolution, int tileSize)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Features are drawn if they come within a margin of the tile, so a symbol or a wide
            // line across the tile's edge is drawn on both sides of it.
            double margin = 32 * resolution;
            var tile = new Envelope(left - margin, left + (tileSize + 32) * resolution, top - (tileSize + 32) * resolution, top + margin);
            Func<Coordinate, PointF> toPixel = c => new PointF((float)((c.X - left) / resolution), (float)((top - c.Y) / resolution));
            foreach (IFeature feature in layer.DataSet.Features)
            {
                IGeometry geometry = feature.Geometry;
                if (geometry == null || !geometry.EnvelopeInternal.Intersects(tile)) continue;
                for (int i = 0; i < geometry.NumGeometries; i++)
                {
                    IGeometry part = geometry.GetGeometryN(i);
                    if (part is IPoint point && layer.Symbolizer is IPointSymbolizer pointSymbolizer)
                    {
                        Size2D size = pointSymbolizer.GetSize();
                        PointF center = toPixel(point.Coordinate);
                        using (var brush = new SolidBrush(pointSymbolizer.GetFillColor()))
                            graphics.FillEllipse(brush, (float)(center.X - size.Width / 2), (float)(center.Y - size.Height / 2), (float)size.Width, (float)size.Height);
                    }
                    else if (part is ILineString line && layer.Symbolizer is ILineSymbolizer lineSymbolizer)
                    {
                        using (var pen = new Pen(lineSymbolizer.GetFillColor(), (float)lineSymbolizer.GetWidth()))
                            graphics.DrawLines(pen, line.Coordinates.Select(toPixel).ToArray());
                    }
                    else if (part is IPolygon polygon && layer.Symbolizer is IPolygonSymbolizer polygonSymbolizer)
                    {
                        // The holes are cut out by the alternate fill mode.
                        using (var path = new GraphicsPath(FillMode.Alternate))
                        using (var brush = new SolidBrush(polygonSymbolizer.GetFillColor()))
                        {
                            path.AddPolygon(polygon.Shell.Coordinates.Select(toPixel).ToArray());
                            foreach (var hole in polygon.Holes) path.AddPolygon(hole.Coordinates.Select(toPixel).ToArray());
                            graphics.FillPath(brush, path);
                        }
                    }
                }
            }
        }
    }
}
