// Stand-in for DotSpatial.Symbology's colour helpers (DotSpatial is not served): opacity as a
// colour's alpha, and a colour from hue (degrees), saturation and lightness.
using System;
using System.Drawing;

namespace DotSpatial.Symbology
{
    public static class ColorExt
    {
        public static Color ToTransparent(this Color self, float opacity)
        {
            return Color.FromArgb((int)Math.Round(Math.Max(0, Math.Min(1, opacity)) * 255), self);
        }

        public static float GetOpacity(this Color self)
        {
            return self.A / 255f;
        }
    }

    public static class SymbologyGlobal
    {
        public static Color ColorFromHsl(double hue, double saturation, double lightness)
        {
            var h = (((hue % 360) + 360) % 360) / 360;
            var s = Math.Max(0, Math.Min(1, saturation));
            var l = Math.Max(0, Math.Min(1, lightness));
            if (s == 0)
            {
                var grey = (int)Math.Round(l * 255);
                return Color.FromArgb(grey, grey, grey);
            }
            var q = l < 0.5 ? l * (1 + s) : l + s - (l * s);
            var p = (2 * l) - q;
            return Color.FromArgb(Channel(p, q, h + (1 / 3.0)), Channel(p, q, h), Channel(p, q, h - (1 / 3.0)));
        }

        private static int Channel(double p, double q, double t)
        {
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            var value = t < 1 / 6.0 ? p + ((q - p) * 6 * t)
                : t < 0.5 ? q
                : t < 2 / 3.0 ? p + ((q - p) * ((2 / 3.0) - t) * 6)
                : p;
            return (int)Math.Round(value * 255);
        }
    }
}
