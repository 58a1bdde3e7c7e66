// Stand-in for DotSpatial.Symbology.Size2D (DotSpatial is not served): a width and a height.
namespace DotSpatial.Symbology
{
    public class Size2D
    {
        public Size2D(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }
}
