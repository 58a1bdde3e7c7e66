// Stand-in for DotSpatial.Data.Extent (DotSpatial is not served): a rectangle in map units.
using System;

namespace DotSpatial.Data
{
    public class Extent : ICloneable
    {
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }

        public Extent()
        {
            MinX = double.NaN;
            MinY = double.NaN;
            MaxX = double.NaN;
            MaxY = double.NaN;
        }

        public Extent(double xMin, double yMin, double xMax, double yMax)
        {
            MinX = xMin;
            MinY = yMin;
            MaxX = xMax;
            MaxY = yMax;
        }

        public double Width { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }

        public bool IsEmpty()
        {
            return double.IsNaN(MinX) || double.IsNaN(MaxX) || double.IsNaN(MinY) || double.IsNaN(MaxY);
        }

        public bool Intersects(Extent other)
        {
            return other != null && !IsEmpty() && !other.IsEmpty()
                && other.MinX <= MaxX && other.MaxX >= MinX && other.MinY <= MaxY && other.MaxY >= MinY;
        }

        public void ExpandToInclude(Extent other)
        {
            if (other == null || other.IsEmpty()) return;
            if (IsEmpty())
            {
                MinX = other.MinX; MinY = other.MinY; MaxX = other.MaxX; MaxY = other.MaxY;
                return;
            }
            MinX = Math.Min(MinX, other.MinX);
            MinY = Math.Min(MinY, other.MinY);
            MaxX = Math.Max(MaxX, other.MaxX);
            MaxY = Math.Max(MaxY, other.MaxY);
        }

        public void ExpandBy(double dx, double dy)
        {
            MinX -= dx;
            MaxX += dx;
            MinY -= dy;
            MaxY += dy;
        }

        public Envelope ToEnvelope()
        {
            return IsEmpty() ? new Envelope() : new Envelope(MinX, MaxX, MinY, MaxY);
        }

        public Extent Copy()
        {
            return new Extent(MinX, MinY, MaxX, MaxY);
        }

        public object Clone()
        {
            return Copy();
        }

        public override string ToString()
        {
            return string.Format("X[{0}|{1}], Y[{2}|{3}]", MinX, MaxX, MinY, MaxY);
        }
    }
}
