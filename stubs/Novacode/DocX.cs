// Stand-in for Novacode DocX: a Word document held in memory over DocumentFormat.OpenXml, with the
// members 008's report and its caller use (load, copy, append a document, tables, images, save).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class DocX : IDisposable
    {
        private readonly MemoryStream _stream;
        private readonly WordprocessingDocument _document;
        private Stream _saveTarget;

        private DocX(byte[] bytes, Stream saveTarget)
        {
            _stream = new MemoryStream();
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Position = 0;
            _document = WordprocessingDocument.Open(_stream, true);
            _saveTarget = saveTarget;
        }

        internal MainDocumentPart MainPart { get { return _document.MainDocumentPart; } }

        internal W.Body Body { get { return MainPart.Document.Body; } }

        /// <summary>Opens a document from a stream; Save writes it back to that stream.</summary>
        public static DocX Load(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(ms);
            return new DocX(ms.ToArray(), stream);
        }

        /// <summary>Makes an empty document; Save writes it to the given stream.</summary>
        public static DocX Create(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (WordprocessingDocument doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
                {
                    MainDocumentPart main = doc.AddMainDocumentPart();
                    main.Document = new W.Document(new W.Body());
                }
                return new DocX(ms.ToArray(), stream);
            }
        }

        /// <summary>Tables of the body in document order.</summary>
        public List<Table> Tables
        {
            get { return Body.Descendants<W.Table>().Select(x => new Table(this, x)).ToList(); }
        }

        public DocX Copy()
        {
            return new DocX(ToBytes(), null);
        }

        /// <summary>Puts the other document's body (without its section settings) at the end or the
        /// start of this one, bringing the images it refers to.</summary>
        public void InsertDocument(DocX remoteDocument, bool append)
        {
            List<OpenXmlElement> elements = remoteDocument.Body.ChildElements
                .Where(x => !(x is W.SectionProperties)).Select(x => x.CloneNode(true)).ToList();
            foreach (OpenXmlElement element in elements)
            {
                foreach (var blip in element.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().Where(x => x.Embed != null))
                {
                    ImagePart source = (ImagePart)remoteDocument.MainPart.GetPartById(blip.Embed.Value);
                    ImagePart target = MainPart.AddImagePart(source.ContentType);
                    using (Stream s = source.GetStream())
                    {
                        target.FeedData(s);
                    }
                    blip.Embed = MainPart.GetIdOfPart(target);
                }
            }
            OpenXmlElement anchor = append ? (OpenXmlElement)Body.Elements<W.SectionProperties>().FirstOrDefault() : Body.FirstChild;
            foreach (OpenXmlElement element in elements)
            {
                if (anchor != null)
                {
                    Body.InsertBefore(element, anchor);
                }
                else
                {
                    Body.AppendChild(element);
                }
            }
        }

        /// <summary>Adds an image part and returns it for CreatePicture.</summary>
        public Image AddImage(Stream stream, string contentType)
        {
            ImagePart part = MainPart.AddImagePart(contentType);
            stream.Position = 0;
            part.FeedData(stream);
            stream.Position = 0;
            int width, height;
            using (System.Drawing.Image bitmap = System.Drawing.Image.FromStream(stream))
            {
                width = bitmap.Width;
                height = bitmap.Height;
            }
            return new Image(MainPart.GetIdOfPart(part), width, height);
        }

        public void Save()
        {
            byte[] bytes = ToBytes();
            _saveTarget.SetLength(0);
            _saveTarget.Write(bytes, 0, bytes.Length);
            _saveTarget.Flush();
        }

        private byte[] ToBytes()
        {
            // Each drawing of the document gets its own id (docPr), whichever copy it came from.
            uint id = 0;
            foreach (var properties in Body.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>())
            {
                properties.Id = ++id;
            }
            MainPart.Document.Save();
            using (MemoryStream ms = new MemoryStream())
            {
                using (OpenXmlPackage clone = _document.Clone(ms, true))
                {
                }
                return ms.ToArray();
            }
        }

        public void Dispose()
        {
            _document.Dispose();
            _stream.Dispose();
        }
    }
}
