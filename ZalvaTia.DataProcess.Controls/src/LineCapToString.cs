/*
 * Maps GDI+ LineCap values to Chinese display names and back, so a binding can show cap styles as
 * text. Convert and ConvertBack hold the same eleven pairs in mirror switches, so a label changed
 * in one must be changed in the other or round trips break. Convert gives an empty string for an
 * unlisted cap and null when the value cannot be unboxed; ConvertBack falls back to NoAnchor for
 * unknown text.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Data;
using DotSpatial.Symbology;
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    public class LineCapToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Unboxing throws for null or for a boxed value of another type; the catch below
                // turns either into a null result.
                LineCap style = (LineCap)value;
                // Stays empty for a cap outside the switch, for example (LineCap)5, which matches
                // no named member and so comes back as "".
                string target = string.Empty;
                switch (style)
                {
                    case LineCap.AnchorMask:
                        {
                            target = "掩码";
                        }
                        break;
                    case LineCap.ArrowAnchor:
                        {
                            target = "箭头";
                        }
                        break;
                    case LineCap.Custom:
                        {
                            target = "自定义";
                        }
                        break;
                    case LineCap.DiamondAnchor:
                        {
                            target = "菱形";
                        }
                        break;
                    case LineCap.Flat:
                        {
                            target = "平面";
                        }
                        break;
                    case LineCap.NoAnchor:
                        {
                            target = "无";
                        }
                        break;
                    case LineCap.Round:
                        {
                            target = "圆角";
                        }
                        break;
                    case LineCap.RoundAnchor:
                        {
                            target = "倒圆角";
                        }
                        break;
                    case LineCap.Square:
                        {
                            // Square and SquareAnchor, like Round and RoundAnchor, have labels
                            // that differ by one character; they must stay distinct or ConvertBack
                            // would send both to the first matching case.
                            target = "正方形";
                        }
                        break;
                    case LineCap.SquareAnchor:
                        {
                            target = "方形";
                        }
                        break;
                    case LineCap.Triangle:
                        {
                            target = "三角形";
                        }
                        break;

                }
                return target;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LineCap style = LineCap.NoAnchor;
            // There is no try block here, so a null value throws from ToString straight to the
            // caller instead of becoming null.
            string source = value.ToString();
            // Matching is exact, so a label with extra spaces or any unlisted text leaves style at
            // NoAnchor.
            switch (source)
            {
                case "掩码":
                    {
                        style = LineCap.AnchorMask;
                    }
                    break;
                case "箭头":
                    {
                        style = LineCap.ArrowAnchor;
                    }
                    break;
                case "自定义":
                    {
                        style = LineCap.Custom;
                    }
                    break;
                case "菱形":
                    {
                        style = LineCap.DiamondAnchor;
                    }
                    break;
                case "平面":
                    {
                        style = LineCap.Flat;
                    }
                    break;
                case "无":
                    {
                        style = LineCap.NoAnchor;
                    }
                    break;
                case "圆角":
                    {
                        style = LineCap.Round;
                    }
                    break;
                case "倒圆角":
                    {
                        style = LineCap.RoundAnchor;
                    }
                    break;
                case "正方形":
                    {
                        style = LineCap.Square;
                    }
                    break;
                case "方形":
                    {
                        style = LineCap.SquareAnchor;
                    }
                    break;
                case "三角形":
                    {
                        style = LineCap.Triangle;
                    }
                    break;

            }
            return style;
        }
    }
}
