// Stand-in for Novacode DocX: a Word table with its rows and cells, over DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    /// <summary>A part of the document with the OpenXml element it stands for.</summary>
    public abstract class DocXElement<T>
    {
        internal DocXElement(DocX document, T xml)
        {
            Document = document;
            Xml = xml;
        }

        internal DocX Document { get; }

        public T Xml { get; }
    }

    public class Table : DocXElement<W.Table>
    {
        internal Table(DocX document, W.Table xml) : base(document, xml)
        {
        }

        public List<Row> Rows
        {
            get { return Xml.Elements<W.TableRow>().Select(x => new Row(Document, x)).ToList(); }
        }
    }

    public class Row : DocXElement<W.TableRow>
    {
        internal Row(DocX document, W.TableRow xml) : base(document, xml)
        {
        }

        public List<Cell> Cells
        {
            get { return Xml.Elements<W.TableCell>().Select(x => new Cell(Document, x)).ToList(); }
        }

        /// <summary>Row height in pixels (twips / 15); 0 when the row sets none.</summary>
        public double Height
        {
            get
            {
                W.TableRowHeight height = Xml.TableRowProperties?.GetFirstChild<W.TableRowHeight>();
                return height?.Val == null ? 0 : height.Val.Value / 15.0;
            }
        }
    }

    public class Cell : DocXElement<W.TableCell>
    {
        internal Cell(DocX document, W.TableCell xml) : base(document, xml)
        {
        }

        private W.TableCellProperties Properties
        {
            get { return Xml.TableCellProperties ?? Xml.PrependChild(new W.TableCellProperties()); }
        }

        /// <summary>Cell width in pixels (twips / 15); 0 when the cell sets none.</summary>
        public double Width
        {
            get
            {
                W.TableCellWidth width = Xml.TableCellProperties?.TableCellWidth;
                double twips;
                return width?.Width != null && double.TryParse(width.Width.Value, out twips) ? twips / 15 : 0;
            }
        }

        public List<Paragraph> Paragraphs
        {
            get { return Xml.Elements<W.Paragraph>().Select(x => new Paragraph(Document, x)).ToList(); }
        }

        public void RemoveParagraphAt(int index)
        {
            Xml.Elements<W.Paragraph>().ElementAt(index).Remove();
        }

        public Paragraph InsertParagraph()
        {
            return InsertParagraph(string.Empty, false, null);
        }

        public Paragraph InsertParagraph(string text, bool trackChanges)
        {
            return InsertParagraph(text, trackChanges, null);
        }

        /// <summary>Appends a paragraph holding the text in one run formatted as given.</summary>
        public Paragraph InsertParagraph(string text, bool trackChanges, Formatting formatting)
        {
            // trackChanges is ignored in this stub; DocX marks the new text as a tracked insertion
            // when it is true.
            W.Paragraph p = new W.Paragraph();
            if (!string.IsNullOrEmpty(text))
            {
                W.Run run = new W.Run();
                if (formatting?.Properties != null)
                {
                    run.AppendChild((W.RunProperties)formatting.Properties.CloneNode(true));
                }
                run.AppendChild(new W.Text(text) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve });
                p.AppendChild(run);
            }
            Xml.AppendChild(p);
            return new Paragraph(Document, p);
        }

        /// <summary>Left margin in pixels, kept in twips.</summary>
        public double MarginLeft
        {
            set { Margins().LeftMargin = new W.LeftMargin { Width = ((int)(value * 15)).ToString(), Type = W.TableWidthUnitValues.Dxa }; }
        }

        /// <summary>Right margin in pixels, kept in twips.</summary>
        public double MarginRight
        {
            set { Margins().RightMargin = new W.RightMargin { Width = ((int)(value * 15)).ToString(), Type = W.TableWidthUnitValues.Dxa }; }
        }

        private W.TableCellMargin Margins()
        {
            return Properties.TableCellMargin ?? (Properties.TableCellMargin = new W.TableCellMargin());
        }
    }
}
