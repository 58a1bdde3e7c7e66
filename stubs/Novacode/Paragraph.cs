// Stand-in for Novacode DocX: a paragraph, its runs' text and formatting, alignment and pictures,
// over DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public enum Alignment
    {
        left,
        center,
        right,
        both
    }

    /// <summary>Run formatting, carried as the run properties it was read from.</summary>
    public class Formatting
    {
        internal W.RunProperties Properties { get; set; }
    }

    /// <summary>A piece of text with the formatting of its run.</summary>
    public class FormattedText
    {
        public string text;
        public Formatting formatting;
    }

    public class Paragraph : DocXElement<W.Paragraph>
    {
        internal Paragraph(DocX document, W.Paragraph xml) : base(document, xml)
        {
        }

        /// <summary>The runs that hold text, each with its formatting.</summary>
        public List<FormattedText> MagicText
        {
            get
            {
                return Xml.Descendants<W.Run>().Where(x => x.Elements<W.Text>().Any()).Select(x => new FormattedText
                {
                    text = string.Concat(x.Elements<W.Text>().Select(t => t.Text)),
                    formatting = new Formatting { Properties = (W.RunProperties)x.RunProperties?.CloneNode(true) }
                }).ToList();
            }
        }

        public Alignment Alignment
        {
            get
            {
                W.Justification jc = Xml.ParagraphProperties?.Justification;
                if (jc?.Val == null) return Alignment.left;
                if (jc.Val.Value == W.JustificationValues.Center) return Alignment.center;
                if (jc.Val.Value == W.JustificationValues.Right) return Alignment.right;
                if (jc.Val.Value == W.JustificationValues.Both) return Alignment.both;
                return Alignment.left;
            }
            set
            {
                W.JustificationValues val = value == Alignment.center ? W.JustificationValues.Center
                    : value == Alignment.right ? W.JustificationValues.Right
                    : value == Alignment.both ? W.JustificationValues.Both : W.JustificationValues.Left;
                W.ParagraphProperties pPr = Xml.ParagraphProperties ?? Xml.PrependChild(new W.ParagraphProperties());
                pPr.Justification = new W.Justification { Val = val };
            }
        }

        /// <summary>Inserts the picture as a run before the run where the text reaches index.</summary>
        public Paragraph InsertPicture(Picture picture, int index)
        {
            W.Run run = new W.Run(picture.ToDrawing());
            int position = 0;
            W.Run before = null;
            foreach (W.Run r in Xml.Elements<W.Run>())
            {
                // A run is never split here, so an index inside a run puts the picture after that
                // run; for runs "ab" and "cd", index 1 lands before "cd", at text position 2,
                // while Novacode DocX splits the run at the index itself.
                if (position >= index)
                {
                    before = r;
                    break;
                }
                position += string.Concat(r.Elements<W.Text>().Select(t => t.Text)).Length;
            }
            if (before != null)
            {
                Xml.InsertBefore(run, before);
            }
            else
            {
                Xml.AppendChild(run);
            }
            return this;
        }
    }
}
