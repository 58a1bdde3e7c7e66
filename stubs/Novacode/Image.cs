// Stand-in for Novacode DocX: an image part added to a document and the inline picture drawn
// from it, over DocumentFormat.OpenXml.
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class Image
    {
        internal Image(string relationshipId, int width, int height)
        {
            RelationshipId = relationshipId;
            Width = width;
            Height = height;
        }

        internal string RelationshipId { get; }

        internal int Width { get; }

        internal int Height { get; }

        public Picture CreatePicture()
        {
            return new Picture(this) { Width = Width, Height = Height };
        }
    }

    public class Picture
    {
        private const long EmuPerPixel = 9525;
        private readonly Image _image;

        internal Picture(Image image)
        {
            _image = image;
        }

        /// <summary>Width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>Height in pixels.</summary>
        public int Height { get; set; }

        internal W.Drawing ToDrawing()
        {
            long cx = Width * EmuPerPixel;
            long cy = Height * EmuPerPixel;
            return new W.Drawing(
                new DW.Inline(
                    new DW.Extent { Cx = cx, Cy = cy },
                    new DW.DocProperties { Id = 1U /* numbered by DocX when saved */, Name = _image.RelationshipId },
                    new A.Graphic(
                        new A.GraphicData(
                            new PIC.Picture(
                                new PIC.NonVisualPictureProperties(
                                    new PIC.NonVisualDrawingProperties { Id = 0U, Name = _image.RelationshipId },
                                    new PIC.NonVisualPictureDrawingProperties()),
                                new PIC.BlipFill(
                                    new A.Blip { Embed = _image.RelationshipId },
                                    new A.Stretch(new A.FillRectangle())),
                                new PIC.ShapeProperties(
                                    new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = cx, Cy = cy }),
                                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
                        { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
                { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
        }
    }
}
