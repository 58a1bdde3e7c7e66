/*
 * Turns JSON renderer strings held in a layer's metadata into DotSpatial symbology: a label layer
 * from the label renderer, and a point, line or polygon feature scheme from the feature renderer.
 * One static JavaScriptSerializer parses each string into nested string-keyed dictionaries and
 * ArrayLists, and private lookup helpers read keys from them, giving defaults for missing keys.
 * GetFeatureScheme either parses the renderer, for editable layers, or builds fixed default
 * schemes; JsonStrToScheme dispatches on feature type to a per-type parser. Each parser reads a
 * "simple" or "uniqueValue" renderer and builds categories through the matching
 * DictionaryTo...Category method. Point and polygon outlines reuse the line category builder to
 * read their colour and width.
 */
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using Lorvatra.Velritix.DotSpatialHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.Script.Serialization;
using Lorvatra.Velritix;
using SymbolType = Lorvatra.Velritix.SymbolType;

namespace Lorvatra.Symbology
{
    /// <summary>
    /// Holds no state except the shared serializer, so every public method builds fresh DotSpatial
    /// objects on each call.
    /// </summary>
    public static class SchemeHelper
    {
        /// <summary>
        /// Runs once, before any member is first used, and gives the field js its serializer; the
        /// parsers below call js without any null check of their own, so they depend on this having
        /// run.
        /// </summary>
        static SchemeHelper() 
        {
            if (js == null)
                js = new JavaScriptSerializer();
        }
        /// <summary>
        /// When Labelrenderer is null or empty, the new layer comes back with all its DotSpatial
        /// defaults untouched. Otherwise malformed JSON makes Deserialize throw, and every parsed
        /// setting overwrites the matching symbolizer or layer property.
        /// </summary>
        public static IMapLabelLayer GetMapLabelLayer(IVectorVelritix vectorVelritix)
        {
            IMapLabelLayer mapLabelLayer = new MapLabelLayer();
            if (!string.IsNullOrEmpty(vectorVelritix.MetadataInfo.Labelrenderer))
            {
                // A "symbol" entry takes precedence over "defaultSymbol". Any other keys in the
                // scheme are ignored; with neither, every setting reads as missing.
                Dictionary<string, object> scheme_dic = js.Deserialize<Dictionary<string, object>>(vectorVelritix.MetadataInfo.Labelrenderer);
                // If the chosen key holds something other than a JSON object, the as cast leaves
                // symbolDic null, and the first lookup below then throws.
                Dictionary<string, object> symbolDic = new Dictionary<string, object>();
                if (scheme_dic.ContainsKey("symbol"))
                    symbolDic = scheme_dic["symbol"] as Dictionary<string, object>;
                else if (scheme_dic.ContainsKey("defaultSymbol"))
                    symbolDic = scheme_dic["defaultSymbol"] as Dictionary<string, object>;

                string symbolType = GetStringValue(symbolDic, "type");
                ArrayList color = GetValue<ArrayList>(symbolDic, "color");
                double angle = 0;
                // GetStringValue turns a missing key into an empty string, so TryParse fails and
                // its out argument becomes 0. Only a positive angle is applied further down.
                double.TryParse(GetStringValue(symbolDic, "angle"), out angle);
                ArrayList outline_c = GetValue<ArrayList>(symbolDic, "borderLineColor");
                string outline_s = GetStringValue(symbolDic, "borderLineSize");
                // A missing or unparsable fontSize ends up as 0, and it is still assigned to the
                // symbolizer below, which replaces the symbolizer's own size.
                float fontSize = 0;
                float.TryParse(GetStringValue(symbolDic, "fontSize"), out fontSize);
                float xoffset = 0;
                float.TryParse(GetStringValue(symbolDic, "xoffset"), out xoffset);
                float yoffset = 0;
                float.TryParse(GetStringValue(symbolDic, "yoffset"), out yoffset);
                // Both alignments are lowercased so that the switch below matches on their
                // concatenation, e.g. "Top" and "Left" become "topleft". A missing key gives an
                // empty string, which matches no case.
                string vertical = GetStringValue(symbolDic, "verticalAlignment").ToLower();
                string horizontal = GetStringValue(symbolDic, "horizontalAlignment").ToLower();
                string bold = GetStringValue(symbolDic, "bold");
                ArrayList backgroundColor = GetValue<ArrayList>(symbolDic, "backgroundColor");
                string text = GetStringValue(symbolDic, "text");
                double maxScale = 0;
                // Missing scale keys parse to 0, and both results are written to the layer's
                // visibility scale factors without any further check.
                double.TryParse(GetStringValue(symbolDic, "maxScale"), out maxScale);
                double minScale = 0;
                double.TryParse(GetStringValue(symbolDic, "minScale"), out minScale);


                // JSON colours are [r, g, b, a], while Color.FromArgb takes alpha first, hence
                // index 3 leads. For example, [255, 0, 0, 128] is half-transparent red. Each
                // element must deserialize as an int, or the cast throws. A missing font or border
                // colour keeps the symbolizer's own; a missing background is transparent.
                Color fontColor = color == null ? mapLabelLayer.Symbolizer.FontColor : Color.FromArgb((int)color[3], (int)color[0], (int)color[1], (int)color[2]);
                Color borderColor = outline_c == null ? mapLabelLayer.Symbolizer.BorderColor : Color.FromArgb((int)outline_c[3], (int)outline_c[0], (int)outline_c[1], (int)outline_c[2]);
                Color backColor = backgroundColor == null ? Color.Transparent : Color.FromArgb((int)backgroundColor[3], (int)backgroundColor[0], (int)backgroundColor[1], (int)backgroundColor[2]);
                mapLabelLayer.Symbolizer.FontColor = fontColor;
                mapLabelLayer.Symbolizer.BorderColor = borderColor;
                mapLabelLayer.Symbolizer.BackColor = backColor;
                // The background is switched on even when backColor is Color.Transparent, so a
                // scheme without a background draws an invisible box.
                mapLabelLayer.Symbolizer.BackColorEnabled = true;

                // BottomCenter is kept whenever the combined text matches no case. For example,
                // "center" with "center" gives "centercenter", and a missing key on either side
                // gives a one-word string; both keep BottomCenter.
                System.Drawing.ContentAlignment orientation = System.Drawing.ContentAlignment.BottomCenter;
                switch (vertical+horizontal)
                {
                    case "topleft":
                        orientation = System.Drawing.ContentAlignment.TopLeft;
                        break;
                    case "topcenter":
                        orientation = System.Drawing.ContentAlignment.TopCenter;
                        break;
                    case "topright":
                        orientation = System.Drawing.ContentAlignment.TopRight;
                        break;
                    case "middleleft":
                        orientation = System.Drawing.ContentAlignment.MiddleLeft;
                        break;
                    case "middlecenter":
                        orientation = System.Drawing.ContentAlignment.MiddleCenter;
                        break;
                    case "middleright":
                        orientation = System.Drawing.ContentAlignment.MiddleRight;
                        break;
                    case "bottomleft":
                        orientation = System.Drawing.ContentAlignment.BottomLeft;
                        break;
                    case "bottomcenter":
                        orientation = System.Drawing.ContentAlignment.BottomCenter;
                        break;
                    case "bottomright":
                        orientation = System.Drawing.ContentAlignment.BottomRight;
                        break;
                
                }
                
                // Zero and negative angles leave UseAngle and Angle at whatever the new symbolizer
                // already holds.
                if (angle>0)
                {
                    mapLabelLayer.Symbolizer.UseAngle = true;
                    mapLabelLayer.Symbolizer.Angle = angle;
                }

                mapLabelLayer.Symbolizer.FontSize = fontSize;
                mapLabelLayer.Symbolizer.OffsetX = xoffset;
                mapLabelLayer.Symbolizer.OffsetY = yoffset;
                mapLabelLayer.Symbolizer.Orientation = orientation;

                mapLabelLayer.MaxVisibilityScaleFactor = maxScale;
                mapLabelLayer.MinVisibilityScaleFactor = minScale;

                // The label text expression goes only on the first category, and only when the new
                // layer already has a category. A missing "text" key writes an empty expression.
                if (mapLabelLayer.Symbology.Categories.Count>0)
                {
                    mapLabelLayer.Symbology.Categories[0].Expression = text;
                }
                
            }
            return mapLabelLayer;
        }

        /// <summary>
        /// Editable layers take their scheme from the Renderer JSON. Every other layer ignores that
        /// JSON and gets a default scheme for its feature type. Any feature type other than point,
        /// line or polygon yields null.
        /// </summary>
        public static IFeatureScheme GetFeatureScheme(IVectorVelritix vectorVelritix)
        {
            IFeatureScheme featureScheme = null;
            string schemeJsonStr = vectorVelritix.MetadataInfo.Renderer;
            if (vectorVelritix.MetadataInfo.IsEditable)
            {
                // When the Renderer string is null or empty, this gives a point, line or polygon
                // scheme with no categories, not null.
                featureScheme = JsonStrToScheme(schemeJsonStr, vectorVelritix.GetFeatureType());
            }
            else
            {
                switch (vectorVelritix.GetFeatureType())
                {
                    case FeatureType.Point:
                        featureScheme = new PointScheme();
                        break;
                    case FeatureType.Line:
                        LineScheme line_scheme = new LineScheme();
                        // Indexes the category that a freshly constructed LineScheme starts with;
                        // the as cast yields null if that category is not a LineCategory.
                        LineCategory lc = line_scheme.Categories[0] as LineCategory;
                        // Selected lines are drawn 2 wide; the line's normal symbolizer keeps its
                        // defaults.
                        lc.SelectionSymbolizer.SetWidth(2);
                        featureScheme = line_scheme;
                        break;
                    case FeatureType.Polygon:
                        PolygonScheme polygonScheme = new PolygonScheme();
                        PolygonCategory pc = polygonScheme.Categories[0] as PolygonCategory;
                        // The default selection fill is replaced by a cyan forward-diagonal hatch
                        // on a transparent background, with no hatch outline. A 2-wide outline
                        // taken from the selection symbolizer's fill colour is then added, which
                        // matches the selection style the polygon category builder uses.
                        pc.SelectionSymbolizer.Patterns.Clear();
                        HatchPattern bhp = new HatchPattern(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, Color.Cyan, Color.Transparent);
                        bhp.Outline.SetOutline(Color.Transparent, 0);
                        pc.SelectionSymbolizer.Patterns.Add(bhp);
                        pc.SelectionSymbolizer.SetOutline(pc.SelectionSymbolizer.GetFillColor(), 2);


                        featureScheme = polygonScheme;
                        break;
                }
                if (featureScheme!=null)
                {
                    // Hides the single default category from the legend; the category's symbolizer
                    // is left as it is.
                    featureScheme.GetCategories().ToList()[0].LegendItemVisible = false;
                }
            }
            return featureScheme;
        }

        /// <summary>
        /// json字符串转换为Scheme
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static IFeatureScheme JsonStrToScheme(string jsonStr, FeatureType featureType)
        {
            // Stays null for any feature type other than point, line or polygon, so callers may
            // receive null.
            IFeatureScheme scheme = null;
            switch (featureType)
            {
                case FeatureType.Point:
                    scheme = JsonStrToPointScheme(jsonStr);
                    break;
                case FeatureType.Line:
                    scheme = JsonStrToLineScheme(jsonStr);
                    break;
                case FeatureType.Polygon:
                    scheme = JsonStrToPolygonScheme(jsonStr);
                    break;
            }
            return scheme;
        }

        #region 辅助方法
        /// <summary>
        /// Uses a direct cast, so a stored value of another type throws InvalidCastException. A
        /// missing key gives default(T). A JSON null gives null for reference types and throws for
        /// value types.
        /// </summary>
        private static T GetValue<T>(Dictionary<string, object> dictionary, string key)
        {
            T value = default(T);
            if (dictionary.ContainsKey(key))
            {
                value = (T)dictionary[key];
            }
            return value;
        }
        /// <summary>
        /// Returns null for a missing key or a JSON null; any value that is not a JSON object
        /// throws on the cast.
        /// </summary>
        private static Dictionary<string, object> GetDictionaryValue(Dictionary<string, object> dictionary, string key)
        {

            Dictionary<string, object> value = null;
            if (dictionary.ContainsKey(key))
            {
                value = (Dictionary<string, object>)dictionary[key];
            }
            return value;
        }
        /// <summary>
        /// A missing key and a JSON null both give an empty string. Any other value goes through
        /// ToString, so a JSON true becomes "True", and a number becomes its text in the current
        /// culture.
        /// </summary>
        private static string GetStringValue(Dictionary<string, object> dictionary, string key)
        {

            string value = string.Empty;
            if (dictionary.ContainsKey(key))
            {
                value = dictionary[key] == null ? string.Empty : dictionary[key].ToString();
            }
            return value;
        }
        private static double GetDoubleValue(Dictionary<string, object> dictionary, string key)
        {
            double value = 0;
            if (dictionary.ContainsKey(key))
            {
                value = Convert.ToDouble(dictionary[key]);
            }
            return value;
        }
        /// <summary>
        /// Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5 becomes 2
        /// and 3.5 becomes 4. A value outside the Int32 range throws OverflowException.
        /// </summary>
        private static int GetIntValue(Dictionary<string, object> dictionary, string key)
        {
            int value = 0;
            if (dictionary.ContainsKey(key))
            {
                value = Convert.ToInt32(dictionary[key]);
            }
            return value;
        }
        public static System.Drawing.Bitmap Base64StringToBitmap(string base64string)
        {
            // Text that is not valid Base64 throws FormatException here. Bytes that are not a
            // readable image make the Bitmap constructor throw ArgumentException.
            byte[] bytes = Convert.FromBase64String(base64string);
            // The stream stays open for the bitmap's lifetime: GDI+ reads from it when the bitmap
            // is drawn or saved.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
            return new System.Drawing.Bitmap(ms);
        }
        /// <summary>
        /// The one serializer that GetMapLabelLayer and all three JsonStrTo...Scheme parsers share;
        /// the static constructor assigns it.
        /// </summary>
        static JavaScriptSerializer js;
        /// <summary>
        /// Draws a point marker into a new transparent square bitmap and wraps it in a
        /// PictureSymbol. The square's side is the marker size plus the outline width on each side,
        /// rounded up. For example, size 10 with outline 1.5 gives ceil(13) = 13 pixels. The shape
        /// itself sits in the size-by-size square at the top-left corner.
        /// </summary>
        private static PictureSymbol GetShapeSymbol(PointShapeType type, float size, System.Drawing.Color color, System.Drawing.Color outLineColor, float outLineWidth)
        {
            int width = (int)Math.Ceiling(size + 2 * outLineWidth);
            int height = width;
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(System.Drawing.Color.Transparent);
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(color);
                System.Drawing.PointF pointOrigin = new System.Drawing.PointF(0, 0);
                System.Drawing.RectangleF circularRect;
                System.Drawing.PointF[] crossPrimPts, crossSecondPts, rhombusPts;
                // Only circle, cross and diamond are drawn. Any other PointShapeType leaves the
                // bitmap fully transparent, and the PictureSymbol is still returned.
                switch (type)
                {
                    case PointShapeType.esriSMSCircle:
                        circularRect = new System.Drawing.RectangleF(pointOrigin.X, pointOrigin.Y, size, size);
                        graphics.FillEllipse(brush, circularRect);
                        // An outline width of 0 or less skips the stroke, so only the fill is
                        // drawn.
                        if (outLineWidth > 0)
                        {
                            System.Drawing.Pen outLinePen = new System.Drawing.Pen(outLineColor, outLineWidth);
                            graphics.DrawEllipse(outLinePen, circularRect);
                            outLinePen.Dispose();
                        }
                        break;
                    case PointShapeType.esriSMSCross:
                        // The cross is two bars, each one seventh of the size thick, running from
                        // 3/7 to 4/7 across the middle. With size 14, the horizontal bar covers y
                        // 6 to 8 across the full width, and the vertical bar covers x 6 to 8 down
                        // the full height.
                        crossPrimPts = new System.Drawing.PointF[] { new System.Drawing.PointF(pointOrigin.X,pointOrigin.Y+3f*size/7f), new System.Drawing.PointF(pointOrigin.X,pointOrigin.Y+4f*size/7f),new System.Drawing.PointF(pointOrigin.X+size,pointOrigin.Y+4f*size/7f),new System.Drawing.PointF(pointOrigin.X+size,pointOrigin.Y+3f*size/7f)};
                        crossSecondPts = new System.Drawing.PointF[] { new System.Drawing.PointF(pointOrigin.X+3f*size/7f,pointOrigin.Y), new System.Drawing.PointF(pointOrigin.X+3f*size/7f,pointOrigin.Y+size),new System.Drawing.PointF(pointOrigin.X+4f*size/7f,pointOrigin.Y+size),new System.Drawing.PointF(pointOrigin.X+4f*size/7f,pointOrigin.Y)};
                        graphics.FillPolygon(brush, crossPrimPts);
                        graphics.FillPolygon(brush, crossSecondPts); 
                        if (outLineWidth > 0)
                        {
                            System.Drawing.Pen outLinePen = new System.Drawing.Pen(outLineColor, outLineWidth);
                            graphics.DrawPolygon(outLinePen, crossPrimPts);
                            graphics.DrawPolygon(outLinePen, crossSecondPts);
                            outLinePen.Dispose();
                        }
                        break;
                    case PointShapeType.esriSMSDiamond:
                        // The diamond's corners are the midpoints of the square's sides: left,
                        // bottom, right and top. With size 10 they are (0,5), (5,10), (10,5) and
                        // (5,0).
                        rhombusPts = new System.Drawing.PointF[] { new System.Drawing.PointF(pointOrigin.X,pointOrigin.Y+size/2), new System.Drawing.PointF(pointOrigin.X+size/2,pointOrigin.Y+size),new System.Drawing.PointF(pointOrigin.X+size,pointOrigin.Y+size/2),new System.Drawing.PointF(pointOrigin.X+size/2,pointOrigin.Y)};
                        graphics.FillPolygon(brush, rhombusPts);
                        if (outLineWidth > 0)
                        {
                            System.Drawing.Pen outLinePen = new System.Drawing.Pen(outLineColor, outLineWidth);
                            graphics.DrawPolygon(outLinePen, rhombusPts);
                            outLinePen.Dispose();
                        }
                        break;
                }
                // Only the brush and the Graphics are disposed. The bitmap outlives this method
                // because the returned PictureSymbol holds it.
                brush.Dispose();
            }
            return new PictureSymbol(bitmap);
        }
        #endregion

        #region 点图层
        /// <summary>
        /// Reads the category's value, label and description from the outer dictionary. If a nested
        /// "symbol" object exists, the symbol settings are then read from it; a defaultSymbol
        /// dictionary has no such key and is used directly. A non-empty field adds a filter on that
        /// field.
        /// </summary>
        private static IPointCategory DictionaryToPointCategory(Dictionary<string, object> symbolDic,string field = null)
        {
            //code,alias描述
            string symbol_value = GetStringValue(symbolDic, "value");

            string symbol_name = GetStringValue(symbolDic, "label");
            string symbol_description = GetStringValue(symbolDic, "description");
            if (symbolDic.ContainsKey("symbol"))
                symbolDic = symbolDic["symbol"] as Dictionary<string, object>;
            //symbol
            string symbol_type = GetStringValue(symbolDic, "type");
            SymbolType symboltype;
            // Enum.TryParse matches names case-sensitively. On failure it sets symboltype to
            // SymbolType's zero value, which then decides which case of the switch below runs.
            Enum.TryParse<SymbolType>(symbol_type, out symboltype);
            //symbol type
            ArrayList color = GetValue<ArrayList>(symbolDic, "color");
            Color symbol_color = Color.Transparent;
            if (color != null)
            {
                symbol_color = Color.FromArgb((int)color[3],(int)color[0], (int)color[1], (int)color[2]);
            }
            double symbol_angle = GetDoubleValue(symbolDic, "angle");
            string style = GetStringValue(symbolDic, "style");
            PointShapeType pointShapeType = PointShapeType.esriSMSDiamond;
            // Here too, an unparsable style replaces the esriSMSDiamond starting value with the enum's
            // zero value.
            Enum.TryParse<PointShapeType>(style, out pointShapeType);
            double symbol_size = GetDoubleValue(symbolDic, "size");
            Dictionary<string, object> outline = GetValue<Dictionary<string, object>>(symbolDic, "outline");
            //SimpleMarkerSymbol type symbol attribute
            double symbol_xoffset = GetDoubleValue(symbolDic, "xoffset");
            double symbol_yoffset = GetDoubleValue(symbolDic, "yoffset");
            //PictureMarkerSymbol
            double width = GetDoubleValue(symbolDic, "width");
            double height = GetDoubleValue(symbolDic, "height");
            // For picture markers the width raises the size. For example, size 0 with width 24
            // gives symbol_size 24.
            if (width > symbol_size)
            {
                symbol_size = width;
            }
            string imageData = GetStringValue(symbolDic, "imageData");
            string symbol_imageName = GetStringValue(symbolDic, "imageName");
            string symbol_contentType = GetStringValue(symbolDic, "contentType");
            // Both symbol lists are emptied, so only the symbols added in the switch remain. A
            // symbol type other than esriSMS or esriPMS leaves the category with no symbols at
            // all.
            IPointCategory pointCategory = new SvPointCategory();
            pointCategory.Symbolizer.Symbols.Clear();
            //实际显示图形
            pointCategory.SelectionSymbolizer.Symbols.Clear();
            //选中状态显示图形
            //处理渲染符号
            switch (symboltype)
            {
                case SymbolType.esriSMS: //简单符号
                    Color outlineColor = Color.Transparent;
                    float outlineSize = 0f;
                    // The outline object goes through the line builder only to read its "color"
                    // and "width". Without it, the outline stays transparent with width 0, and
                    // GetShapeSymbol skips the stroke.
                    if (outline != null)
                    {
                        var outline_symbol = DictionaryToLineCategory(outline);
                        outlineSize = (float)outline_symbol.Symbolizer.GetWidth();
                        outlineColor = outline_symbol.Symbolizer.GetFillColor();
                    }

                    // The normal bitmap is drawn at the full size before the cap below, while its
                    // display size is capped at 20. Size 32 gives a 32-pixel bitmap shown at 20 by
                    // 20. The cyan selection bitmap is drawn at the capped size.
                    PictureSymbol simpleSymbol = GetShapeSymbol(pointShapeType, (float)symbol_size, symbol_color, outlineColor, outlineSize);
                    if (symbol_size > 20)
                        symbol_size = 20;
                    simpleSymbol.Size = new Size2D(symbol_size, symbol_size);
                    pointCategory.Symbolizer.Symbols.Add(simpleSymbol);
                    //构造显示符号
                    PictureSymbol simpleSymbol2 = GetShapeSymbol(pointShapeType, (float)symbol_size,
                        Color.Cyan, Color.Cyan, outlineSize);
                    simpleSymbol2.Size = new Size2D(symbol_size, symbol_size);
                    pointCategory.SelectionSymbolizer.Symbols.Add(simpleSymbol2);
                    //构造选中符号
                    break;
                case SymbolType.esriPMS: //图片符号
                    // Shrinks the picture so its longer side is at most 20 and keeps the aspect
                    // ratio. Width 40 and height 30 give factor 2, which makes 20 by 15. Width 10
                    // and height 50 go to the second branch, give factor 2.5, and make 4 by 20.
                    // Equal sides take the first branch.
                    if (width >= height)
                    {
                        if (width > 20)
                        {
                            double factor = width / 20;
                            width = 20;
                            height = height / factor;
                        }
                    }

                    else if (height >= width)
                    {
                        if (height > 20)
                        {
                            double factor = height / 20;
                            height = 20;
                            width = width / factor;
                        }
                    }
                    PictureSymbol pSymbol = new PictureSymbol
                    {
                        ImageBase64String =imageData

                    };
                    pSymbol.Size = new Size2D(width, height);
                    pointCategory.Symbolizer.Symbols.Add(pSymbol);
                    pointCategory.SelectionSymbolizer.SetSize(pSymbol.Size);//选中默认大小

                    // The selection copy uses the same image and size as the normal symbol, with a
                    // 2-wide cyan outline added.
                    PictureSymbol psSymbol02 = new PictureSymbol
                    {
                       
                        ImageBase64String = imageData
                    };
                    psSymbol02.Size = new Size2D(width, height);
                    psSymbol02.OutlineWidth = 2;
                    psSymbol02.OutlineColor = System.Drawing.Color.Cyan;
                    psSymbol02.UseOutline = true;
                    pointCategory.SelectionSymbolizer.Symbols.Add(psSymbol02);
                    break;
            }

            if (!string.IsNullOrEmpty(field))
            {
                // Brackets wrap the field name, and single quotes wrap the value with any inner
                // quote doubled. For example, field NAME and value it's give [NAME] = 'it''s'.
                pointCategory.FilterExpression = string.Format("[{0}] = '{1}'", field, symbol_value.Replace("'", "''"));
            }
            return pointCategory;
        }
        /// <summary>
        /// Clearing first removes the category a new PointScheme starts with. A null or empty
        /// string, or an unknown renderer type, therefore returns a scheme with no categories.
        /// </summary>
        private static IPointScheme JsonStrToPointScheme(string jsonStr)
        {
            IPointScheme pointScheme = new PointScheme();
            pointScheme.ClearCategories();

            if (!string.IsNullOrEmpty(jsonStr))
            {
                Dictionary<string, object> scheme_dic = js.Deserialize<Dictionary<string, object>>(jsonStr);
                
                switch (GetStringValue(scheme_dic, "type"))
                {
                    case "uniqueValue":
                        //处理渲染规则，唯一值
                        string label = GetStringValue(scheme_dic, "defaultLabel");
                        string delimiter = GetStringValue(scheme_dic, "fieldDelimiter");
                        string field = GetStringValue(scheme_dic, "field1");

                        //默认渲染
                        Dictionary<string, object> default_dic = GetValue<Dictionary<string, object>>(scheme_dic, "defaultSymbol");
                        //渲染信息
                        ArrayList ary = GetValue<ArrayList>(scheme_dic, "uniqueValueInfos");

                        // The default symbol goes in first and carries no filter. Without one,
                        // values not listed below are not drawn.
                        if (default_dic != null)
                        {
                            IPointCategory pointCategory_first = DictionaryToPointCategory(default_dic);
                            pointScheme.AddCategory(pointCategory_first);
                        }
                        //处理渲染规则
                        foreach (var item in ary)
                        {
                            var symbolDic = (Dictionary<string, object>)item;
                            IPointCategory pointCategory = DictionaryToPointCategory(symbolDic, field);
                          
                            pointScheme.AddCategory(pointCategory);
                        }
                        break;
                    case "simple":
                        //处理渲染规则
                        Dictionary<string, object> symbol_simple = (Dictionary<string, object>)scheme_dic["symbol"];

                        IPointCategory pointCategory01 = DictionaryToPointCategory(symbol_simple);
                        pointScheme.AddCategory(pointCategory01);
                        //处理渲染
                        break;
                }
            }
            return pointScheme;
        }
        #endregion

        #region 线图层
        /// <summary>
        /// Builds a solid line category from the "color" and "width" entries. A missing colour
        /// gives Transparent and a missing width gives 0. It is also used for point and polygon
        /// outlines, where no field is passed, so no filter is set.
        /// </summary>
        private static ILineCategory DictionaryToLineCategory(Dictionary<string, object> symbolDic, string field = null)
        {
            //code,alias描述
            string symbol_value = GetStringValue(symbolDic, "value");

            string symbol_name = GetStringValue(symbolDic, "label");
            string symbol_description = GetStringValue(symbolDic, "description");
            if (symbolDic.ContainsKey("symbol"))
                symbolDic = symbolDic["symbol"] as Dictionary<string, object>;
            //symbol
            string symbol_type = GetStringValue(symbolDic, "type");
            ArrayList color = GetValue<ArrayList>(symbolDic, "color");
            Color symbol_color = Color.Transparent;
            if (color != null)
            {
                symbol_color = Color.FromArgb((int)color[3],(int)color[0], (int)color[1], (int)color[2]);
            }
            string style = GetStringValue(symbolDic, "style");
            double width = GetDoubleValue(symbolDic, "width");

            //创建渲染
            ILineCategory lineCategory = new SvLineCategory();
            if (!string.IsNullOrEmpty(field))
            {
                lineCategory.FilterExpression = string.Format("[{0}] = '{1}'", field, symbol_value.Replace("'", "''"));
            }
            lineCategory.Symbolizer.SetFillColor(symbol_color);
            lineCategory.Symbolizer.SetWidth(width);

            // Selected lines keep the same width as normal ones, and the selection symbolizer
            // keeps its own default colour.
            lineCategory.SelectionSymbolizer.SetWidth(width);
            //选中颜色默认
            return lineCategory;
        }
        /// <summary>
        /// Follows the point parser step for step: it clears the default category, then adds an
        /// unfiltered default category first and filtered value categories after it. A null or
        /// empty string, or an unknown renderer type, gives an empty scheme.
        /// </summary>
        private static ILineScheme JsonStrToLineScheme(string jsonStr)
        {
            ILineScheme lineScheme = new LineScheme();
            lineScheme.ClearCategories();
            if (!string.IsNullOrEmpty(jsonStr))
            {
                Dictionary<string, object> scheme_dic = js.Deserialize<Dictionary<string, object>>(jsonStr);

                switch (GetStringValue(scheme_dic, "type"))
                {
                    case "uniqueValue":
                        //处理渲染规则，唯一值
                        string label = GetStringValue(scheme_dic, "defaultLabel");
                        string delimiter = GetStringValue(scheme_dic, "fieldDelimiter");
                        string field = GetStringValue(scheme_dic, "field1");

                        //默认渲染
                        Dictionary<string, object> default_dic = GetValue<Dictionary<string, object>>(scheme_dic, "defaultSymbol");
                        //渲染信息
                        ArrayList ary = GetValue<ArrayList>(scheme_dic, "uniqueValueInfos");

                        // The first line category is added without a filter, when there is a
                        // default symbol.
                        if (default_dic != null)
                        {
                            ILineCategory lineCategory_first = DictionaryToLineCategory(default_dic);
                            lineScheme.AddCategory(lineCategory_first);
                        }
                        //处理渲染规则
                        foreach (var item in ary)
                        {
                            var symbolDic = (Dictionary<string, object>)item;
                            ILineCategory lineCategory = DictionaryToLineCategory(symbolDic, field);

                            lineScheme.AddCategory(lineCategory);
                        }
                        break;
                    case "simple":
                        //处理渲染规则
                        Dictionary<string, object> symbol_simple = (Dictionary<string, object>)scheme_dic["symbol"];

                        ILineCategory lineCategory01 = DictionaryToLineCategory(symbol_simple);
                        lineScheme.AddCategory(lineCategory01);
                        //处理渲染
                        break;
                }
            }
            return lineScheme;
        }
        #endregion

        #region 面图层
        /// <summary>
        /// Builds a polygon category. It uses a picture fill when the type parses as
        /// esriPFS and a solid fill otherwise.
        /// </summary>
        private static IPolygonCategory DictionaryToPolygonCategory(Dictionary<string, object> symbolDic,string field = null)
        {
            //code,alias描述
            string symbol_value = GetStringValue(symbolDic, "value");

            string symbol_name = GetStringValue(symbolDic, "label");
            string symbol_description = GetStringValue(symbolDic, "description");
            if (symbolDic.ContainsKey("symbol"))
                symbolDic = symbolDic["symbol"] as Dictionary<string, object>;
            //symbol
            string symbol_type = GetStringValue(symbolDic, "type");
            SymbolType symboltype;
            Enum.TryParse<SymbolType>(symbol_type, out symboltype);
            //symbol type
            ArrayList color = GetValue<ArrayList>(symbolDic, "color");
            Color symbol_color = Color.Transparent;
            if (color != null)
            {
                symbol_color = Color.FromArgb((int)color[3],(int)color[0], (int)color[1], (int)color[2]);
            }
            //fill type
            string style = GetStringValue(symbolDic, "style");
            Dictionary<string, object> outline = GetValue<Dictionary<string, object>>(symbolDic, "outline");
            //创建渲染
            IPolygonCategory polygonCategory = new SvPolygonCategory();
            //切割默认选中渲染，避免跟主渲染冲突
            polygonCategory.SelectionSymbolizer.Patterns.Clear();
            //判断fill类型,并渲染显示图形,符号类型
            switch (symboltype)
            {
                // The picture fill needs the type to parse exactly as esriPFS. When imageData is
                // empty, neither symbolizer is changed, so the category keeps its default fill and
                // its selection has no pattern.
                case SymbolType.esriPFS:
                    string symbol_imageName = GetStringValue(symbolDic, "imageName");
                    string symbol_imageData = GetStringValue(symbolDic, "imageData");
                    double symbol_angle = 0;
                    double.TryParse(GetStringValue(symbolDic, "angle"), out symbol_angle);
                    string symbol_xOffset = GetStringValue(symbolDic, "xoffset");
                    string symbol_yOffset = GetStringValue(symbolDic, "yoffset");
                    string symbol_xScale = GetStringValue(symbolDic, "xscale");
                    string symbol_yScale = GetStringValue(symbolDic, "yscale");
                    IPattern ipPattern;
                    if (!string.IsNullOrEmpty(symbol_imageData))
                    {

                        // The image becomes the only fill pattern, rotated by the parsed angle. A
                        // missing or unparsable angle gives 0.
                        PicturePattern picturePattern = new PicturePattern
                        {
                            ImageBase64String = symbol_imageData,
                            Angle = symbol_angle

                        };
                        picturePattern.UseOutline = false;
                        ipPattern = picturePattern;

                        polygonCategory.Symbolizer.Patterns.Clear();
                        polygonCategory.Symbolizer.Patterns.Add(ipPattern);
                        //选中状态，变色
                        polygonCategory.SelectionSymbolizer.SetOutline(polygonCategory.SelectionSymbolizer.GetFillColor(), 2);
                    }
                    break;
                // Every symbol type other than esriPFS, including an unparsable type, gets a solid
                // fill in the parsed colour. A missing colour makes that fill transparent.
                default:
                    //添加显示图形

                    polygonCategory.Symbolizer.SetFillColor(symbol_color);

                    //确定边框渲染
                    if (outline != null)
                    {

                        // The outline is built by the line builder from the outline object's
                        // colour and width, and its symbolizer becomes the polygon's border.
                        var lineCategory = DictionaryToLineCategory(outline);
                        polygonCategory.Symbolizer.OutlineSymbolizer = lineCategory.Symbolizer;
                    }
                    else
                    {
                        //不渲染边框
                        polygonCategory.Symbolizer.SetOutlineWidth(0);
                    }
                    //设置选中渲染
                    HatchPattern hp = new HatchPattern(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, Color.Cyan, Color.Transparent);
                    hp.Outline.SetOutline(Color.Transparent, 0);
                    polygonCategory.SelectionSymbolizer.Patterns.Add(hp);
                    //选中状态，变色
                    polygonCategory.SelectionSymbolizer.SetOutline(polygonCategory.SelectionSymbolizer.GetFillColor(), 2);
                    break;
            }
            //标记过滤条件
            if (!string.IsNullOrEmpty(field))
            {
                // The legend text becomes the raw value, e.g. it's, not the quoted filter text.
                // The unfiltered default category keeps its default legend text.
                polygonCategory.FilterExpression = string.Format("[{0}] = '{1}'", field, symbol_value.Replace("'", "''"));
                polygonCategory.LegendText = symbol_value;
            }

            return polygonCategory;
        }
        /// <summary>
        /// Same flow as the point and line parsers, with one difference: a value category is
        /// skipped when its filter text equals one already in the scheme.
        /// </summary>
        private static IPolygonScheme JsonStrToPolygonScheme(string jsonStr)
        {
            IPolygonScheme polygonScheme = new PolygonScheme();
            polygonScheme.ClearCategories();

            if (!string.IsNullOrEmpty(jsonStr))
            {
                Dictionary<string, object> scheme_dic = js.Deserialize<Dictionary<string, object>>(jsonStr);

                switch (GetStringValue(scheme_dic, "type"))
                {
                    case "uniqueValue":
                        //处理渲染规则，唯一值
                        string label = GetStringValue(scheme_dic, "defaultLabel");
                        string delimiter = GetStringValue(scheme_dic, "fieldDelimiter");
                        string field = GetStringValue(scheme_dic, "field1");

                        //默认渲染
                        Dictionary<string, object> default_dic = GetValue<Dictionary<string, object>>(scheme_dic, "defaultSymbol");
                        //渲染信息
                        ArrayList ary = GetValue<ArrayList>(scheme_dic, "uniqueValueInfos");

                        // As with points and lines, the default polygon category carries no
                        // filter, so it draws the values not listed below; without a default
                        // symbol they are not drawn.
                        if (default_dic != null)
                        {
                            IPolygonCategory polygonCate_first = DictionaryToPolygonCategory(default_dic);
                            polygonScheme.AddCategory(polygonCate_first);
                        }
                        //处理渲染规则
                        foreach (var item in ary)
                        {
                            var symbolDic = (Dictionary<string, object>)item;
                            IPolygonCategory polygonCategory = DictionaryToPolygonCategory(symbolDic, field);
                            // An entry whose filter matches one already added is skipped, so
                            // the first entry for each value wins.
                            if (!polygonScheme.Categories.Any(c => c.FilterExpression == polygonCategory.FilterExpression))
                            {
                                polygonScheme.AddCategory(polygonCategory);
                            }
                        }
                        break;
                    case "simple":
                        //处理渲染规则
                        Dictionary<string, object> symbol_simple = (Dictionary<string, object>)scheme_dic["symbol"];

                        IPolygonCategory polygonCate_01 = DictionaryToPolygonCategory(symbol_simple);
                        polygonScheme.AddCategory(polygonCate_01);
                        //处理渲染
                        break;
                }
            }
            return polygonScheme;
        }
        #endregion
    }
}
