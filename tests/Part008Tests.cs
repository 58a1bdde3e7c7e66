/*
 * Exercises the per-history store: map folders with their map record, the map config database of
 * look-ups and bookmarks, analysis definition and result files, snapshots, pictures, documents,
 * snapshot config databases, and the report helper that writes one Word page per feature. Every
 * test starts from NewHistory, so each one gets its own folder and nothing carries over between
 * tests. The report test builds its Word template in memory with OpenXml and writes a
 * three-polygon package. It then runs the helper into a second stream and reopens that stream to
 * check the tables, scales and pictures written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DotSpatial.Data;
using Lorvatra.Controls;
using Lorvatra.Data;
using Lorvatra.Management;
using Lorvatra.Safety;
using Novacode;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Lorvatra.Tests
{
    public class Part008Tests
    {
        /// <summary>
        /// Each call gets a fresh folder from TestPackage.NewFolder and opens the history in its
        /// "history" subfolder, which the first test expects to already contain an "analysis"
        /// folder.
        /// </summary>
        static HistoryManagement NewHistory() => HistoryManagement.OpenOrCreateHistoryManagement(Path.Combine(TestPackage.NewFolder(), "history"));

        [Fact]
        public void MapsAreAddedListedRenamedAndRemovedWithTheirMapRecord()
        {
            HistoryManagement history = NewHistory();
            Assert.True(Directory.Exists(Path.Combine(history.Directory, "analysis")));
            MapManagementCollection maps = history.MapManagementCollection;
            maps.AddMapManagement("/data/city.proj");
            maps.AddMapManagement("/data/farm.proj");
            // Map folders are named by the project file name without extension, so
            // "/data/city.proj" gives "city"; the names are sorted because listing order is not
            // asserted.
            Assert.Equal(new[] { "city", "farm" }, maps.GetMapManagements().Select(x => Path.GetFileName(x.Directory)).OrderBy(x => x));

            MapTable table = maps.GetMapManagement("city").MapConfigDatabase.MapTable;
            ProjectRecord record = table.GetProjectRecord();
            // A new record carries the project path, the name taken from its file name, and no
            // thumbnail.
            Assert.Equal(("/data/city.proj", "city", null), (record.ProjectPath, record.Name, record.ThumbnailBuffer));
            // The update sets no Name, yet the read-back name is "city2": the test expects the
            // name to be derived again from the new project path.
            table.UpdateMapRecord(new ProjectRecord { ProjectPath = "/data/city2.proj", ThumbnailBuffer = new byte[] { 1, 2 } });
            record = table.GetProjectRecord();
            Assert.Equal("city2", record.Name);
            Assert.Equal(new byte[] { 1, 2 }, record.ThumbnailBuffer);

            MapManagement city = maps.GetMapManagement("city");
            // After the rename the old name finds nothing, while the same MapManagement instance
            // still reads its record and its snapshot folder exists, so the object is expected to
            // follow its renamed folder.
            Assert.True(city.ReName("town"));
            Assert.Null(maps.GetMapManagement("city"));
            Assert.Equal("/data/city2.proj", city.MapConfigDatabase.MapTable.GetProjectRecord().ProjectPath);
            Assert.True(Directory.Exists(city.SnapshotManagement.Directory));
            // Removal is by the map's current name, here "town".
            maps.RemoveProjectManagement("town");
            Assert.Null(maps.GetMapManagement("town"));
            Assert.Single(maps.GetMapManagements());

            // A solution of the same file name from another folder keeps the first map's record.
            maps.AddMapManagement("/other/farm.proj");
            // Two maps come back with two different paths: adding a second "farm" project does not
            // replace the record of the one from /data.
            Assert.Equal(new[] { "/data/farm.proj", "/other/farm.proj" }, maps.GetMapManagements().Select(x => x.MapConfigDatabase.MapTable.GetProjectRecord().ProjectPath).OrderBy(x => x));
        }

        [Fact]
        public void ConfigDbKeepsLookUpsAndBookmarks()
        {
            MapConfigDatabase db = NewHistory().MapManagementCollection.AddMapManagement("/data/city.proj").MapConfigDatabase;
            db.LookUpTable.AddLookUpRecord(new LookUpRecord { LayerName = "roads", FieldName = "kind", Key = "main" });
            db.LookUpTable.AddLookUpRecord(new LookUpRecord { LayerName = "roads", FieldName = "kind", Key = "side" });
            // Look-ups come back in the order they were added, since the sequence is compared
            // without sorting.
            Assert.Equal(new[] { "roads/kind/main", "roads/kind/side" }, db.LookUpTable.GetLookUpRecords().Select(x => x.LayerName + "/" + x.FieldName + "/" + x.Key));

            var mark = new BookmarkRecord { Name = "home", GroupName = "g", MinX = 1, MinY = 2, MaxX = 3.5, MaxY = 4 };
            // The selected feature ids and the layer visibility are per-layer dictionaries that
            // the test expects to survive the database round trip.
            mark.SelectedFeatures["roads"] = new List<int> { 3, 7 };
            mark.LayersVisibility["roads"] = false;
            db.BookMarkTable.AddBookmarkRecord(mark);
            // The same bookmark name under another group is accepted; only the repeated group and
            // name pair further down is rejected, so bookmarks are told apart by group and name
            // together.
            db.BookMarkTable.AddBookmarkRecord(new BookmarkRecord { Name = "home", GroupName = "h" });
            BookmarkRecord read = db.BookMarkTable.GetBookmarkRecords().Single(x => x.GroupName == "g");
            Assert.Equal((1.0, 2.0, 3.5, 4.0), (read.MinX, read.MinY, read.MaxX, read.MaxY));
            Assert.Equal(new[] { 3, 7 }, read.SelectedFeatures["roads"]);
            Assert.False(read.LayersVisibility["roads"]);

            mark.MaxX = 9;
            mark.SelectedFeatures["roads"] = new List<int> { 1 };
            // The update finds the bookmark by its group and name and replaces its extent and
            // selection; the "h" bookmark keeps its default MaxX of 0.
            db.BookMarkTable.UpdateBookmarkRecord(mark);
            read = db.BookMarkTable.GetBookmarkRecords().Single(x => x.GroupName == "g");
            Assert.Equal(9.0, read.MaxX);
            Assert.Equal(new[] { 1 }, read.SelectedFeatures["roads"]);
            Assert.Equal(0.0, db.BookMarkTable.GetBookmarkRecords().Single(x => x.GroupName == "h").MaxX);
            // Remove takes the group first, then the bookmark name.
            db.BookMarkTable.Remove("h", "home");
            Assert.Single(db.BookMarkTable.GetBookmarkRecords());

            // A rejected insert closes the shared connection, so the tables still read.
            Assert.Throws<SQLiteException>(() => db.BookMarkTable.AddBookmarkRecord(new BookmarkRecord { Name = "home", GroupName = "g" }));
            Assert.Single(db.BookMarkTable.GetBookmarkRecords());
            // A duplicate look-up with the same layer, field and key is rejected as well, and the
            // two rows already stored remain.
            Assert.Throws<SQLiteException>(() => db.LookUpTable.AddLookUpRecord(new LookUpRecord { LayerName = "roads", FieldName = "kind", Key = "main" }));
            Assert.Equal(2, db.LookUpTable.GetLookUpRecords().Count);
        }

        [Fact]
        public void AnalysisDefinitionsAndResultsAreListedOpenedRenamedAndRemoved()
        {
            HistoryManagement history = NewHistory();
            AnalysisManagement analyses = history.AnalysisManagement;
            // Only the ".soal" file is listed as an analysis; "notes.txt" in the same folder is
            // ignored, and the JSON in the file is expected to yield an Analyzer.
            File.WriteAllText(Path.Combine(analyses.Directory, "buffer.soal"), "{\"type\":\"buffer\",\"distance\":5}");
            File.WriteAllText(Path.Combine(analyses.Directory, "notes.txt"), "x");
            AnalysisFile file = analyses.GetAnalysisFiles().Single();
            Assert.NotNull(file.Analyzer);
            // Lookup is by name without extension and gives null when no file matches.
            Assert.Null(analyses.GetAnalysisFile("none"));
            // ReName returns true and updates Name, and the analysis is then found and parsed
            // again under the new name.
            Assert.True(file.ReName("buffer5"));
            Assert.Equal("buffer5", file.Name);
            Assert.NotNull(analyses.GetAnalysisFile("buffer5").Analyzer);
            analyses.Remove("buffer5");
            Assert.Empty(analyses.GetAnalysisFiles());

            AnalysisResultManagement results = history.MapManagementCollection.AddMapManagement("/data/city.proj").AnalysisResultManagement;
            using (var connection = new SQLiteConnection("Data Source = " + Path.Combine(results.Directory, "buffer@city.sore")))
            {
                connection.Open();
                TestPackage.Execute(connection, "CREATE TABLE result (id INTEGER, area REAL, name TEXT)");
                TestPackage.Execute(connection, "INSERT INTO result VALUES (1, 2.5, 'a'), (2, 4.0, 'b')");
            }
            Assert.Single(results.GetAnalysisResults());
            AnalysisResultDatabase result = results.GetAnalysisResult("buffer");
            DataTable all = result.GetTable("result");
            Assert.Equal((3, 2), (all.Columns.Count, all.Rows.Count));
            // With a column list, the DataTable holds only those columns and in the order asked,
            // "name" before "area", not in the table's own order.
            DataTable some = result.GetTable("result", new[] { "name", "area" });
            Assert.Equal(new[] { "name", "area" }, some.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
            Assert.Equal(4.0, some.Rows[1]["area"]);
            // Asking for a missing table throws SQLiteException, and the next read still returns
            // both rows, so the failure leaves the database usable.
            Assert.Throws<SQLiteException>(() => result.GetTable("none"));
            Assert.Equal(2, result.GetTable("result").Rows.Count);
            // The result database is disposed before Remove, and afterwards neither the listing
            // nor the lookup finds it.
            result.Dispose();
            results.Remove("buffer");
            Assert.Empty(results.GetAnalysisResults());
            Assert.Null(results.GetAnalysisResult("buffer"));
        }

        [Fact]
        public void SnapshotsPicturesAndDocumentsAreKept()
        {
            MapManagement map = NewHistory().MapManagementCollection.AddMapManagement("/data/city.proj");
            SnapshotManagement snapshots = map.SnapshotManagement;
            // AddSnapshot saves the bitmap as "<name>.jpg" in the snapshot folder and returns its
            // full path.
            string path = snapshots.AddSnapshot(new Bitmap(4, 4), "first");
            Assert.Equal(new[] { "first.jpg" }, snapshots.GetSnapshots().Select(Path.GetFileName));
            // FF D8 FF is the JPEG start-of-image marker, so the picture is encoded as JPEG and
            // not only given the extension.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(path).Take(3));
            // Rename returns the new path; the old path no longer exists, and renaming it again
            // throws exactly Exception, since Assert.Throws does not accept subclasses.
            string renamed = snapshots.Rename(path, "second");
            Assert.Equal(new[] { "second.jpg" }, snapshots.GetSnapshots().Select(Path.GetFileName));
            Assert.Throws<Exception>(() => snapshots.Rename(path, "third"));
            // RemoveSnapshot takes the name without extension.
            snapshots.RemoveSnapshot("second");
            Assert.Empty(snapshots.GetSnapshots());

            map.PictureManagement.AddPicture(new MemoryStream(new byte[] { 1, 2, 3 }), "p");
            // Adding under the same name overwrites: the one-byte upload leaves exactly {4}, with
            // no bytes left over from the three-byte file before it.
            map.PictureManagement.AddPicture(new MemoryStream(new byte[] { 4 }), "p");
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(map.PictureManagement.GetPicture("p")));
            // ShortReads gives at most two bytes per Read, so the five bytes arrive as 2, 2 and 1;
            // the full content is expected only if AddPicture keeps reading until the stream
            // reports zero.
            map.PictureManagement.AddPicture(new ShortReads(new byte[] { 1, 2, 3, 4, 5 }), "p");
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(map.PictureManagement.GetPicture("p")));
            // The three uploads under "p" still make one picture.
            Assert.Single(map.PictureManagement.GetPictures());
            map.DocumentManagement.AddDocument(new MemoryStream(new byte[] { 5, 6 }), "d");
            Assert.Equal(new byte[] { 5, 6 }, File.ReadAllBytes(map.DocumentManagement.GetDocuments().Single()));
        }

        [Fact]
        public void SnapshotConfigsAreCreatedListedWrittenAndReadBack()
        {
            SnapshotConfigManagement configs = NewHistory().MapManagementCollection.AddMapManagement("/data/city.proj").SnapshotConfigManagement;
            // A new config database already holds a record: empty legend text, a zero-length Word
            // buffer and no infos.
            SnapshotConfigDatabase db = configs.AddSnapshotConfigDatabase("report");
            SnapshotConfigRecord fresh = db.SnapshotConfigTable.GetSnapshotConfigRecord();
            Assert.Equal(("", 0, 0), (fresh.LayerLegendText, fresh.WordBuffer.Length, fresh.SnapshotConfigInfos.Count));

            var record = new SnapshotConfigRecord { LayerLegendText = "parcels", WordBuffer = new byte[] { 9, 8 } };
            // Each info kind keeps its own fields: the text info its table, row and cell position
            // and field, the image info its layer names, the scale info the picture it belongs to.
            record.SnapshotConfigInfos.Add(new SnapshotConfigTextInfo { Name = "owner", TableIndex = 0, RowIndex = 1, CellIndex = 2, Field = "OWNER" });
            record.SnapshotConfigInfos.Add(new SnapshotConfigImageInfo { Name = "map", Layers = new ObservableCollection<string> { "parcels", "roads" } });
            record.SnapshotConfigInfos.Add(new SnapshotConfigScaleInfo { Name = "scale", PictureName = "map" });
            db.SnapshotConfigTable.UpdateSnapshotConfigRecord(record);

            // The record is read through a new listing of the databases, so the round trip goes
            // through the stored file and not through the db object.
            SnapshotConfigRecord read = configs.GetSnapshotConfigDatabases().Single().SnapshotConfigTable.GetSnapshotConfigRecord();
            Assert.Equal("parcels", read.LayerLegendText);
            Assert.Equal(new byte[] { 9, 8 }, read.WordBuffer);
            var text = (SnapshotConfigTextInfo)read.SnapshotConfigInfos[0];
            // SnapshotConfigInfoType is never set by the test; it is expected to follow from the
            // info's class, here Text.
            Assert.Equal(("owner", 1, 2, "OWNER", SnapshotConfigInfoType.Text), (text.Name, text.RowIndex, text.CellIndex, text.Field, text.SnapshotConfigInfoType));
            Assert.Equal(new[] { "parcels", "roads" }, ((SnapshotConfigImageInfo)read.SnapshotConfigInfos[1]).Layers);
            Assert.Equal("map", ((SnapshotConfigScaleInfo)read.SnapshotConfigInfos[2]).PictureName);

            db.SnapshotConfigTable.UpdateSnapshotConfigRecord(new SnapshotConfigRecord());
            // A default record stores no Word buffer and reads back as null, unlike the
            // zero-length buffer of a new database.
            Assert.Null(db.SnapshotConfigTable.GetSnapshotConfigRecord().WordBuffer);

            Assert.Null(configs.GetSnapshotConfigDatabase("none"));
            // Removal takes a full file path; an unknown path throws exactly Exception, and the
            // existing database is removed through its FileName.
            Assert.Throws<Exception>(() => configs.RemoveSnapshotConfigDatabase(Path.Combine(configs.Directory, "x.db")));
            configs.RemoveSnapshotConfigDatabase(configs.GetSnapshotConfigDatabase("report").FileName);
            Assert.Empty(configs.GetSnapshotConfigDatabases());
        }
    
        /// <summary>An upload stream that hands out at most two bytes per read.</summary>
        class ShortReads : MemoryStream
        {
            public ShortReads(byte[] buffer) : base(buffer) { }
            /// <summary>
            /// Math.Min caps each request at two bytes while MemoryStream still tracks the
            /// position, so reading 5 bytes returns 2, then 2, then 1, then 0.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 2));
        }

        /// <summary>
        /// A minimal map layer over a vector set: Select only adds the feature to Selection and
        /// Invalidate does nothing, so the test can see what the report helper leaves selected.
        /// </summary>
        class ParcelLayer : ISvMapVectorLayer
        {
            public ParcelLayer(ISvVectorSet set) { DataSet = set; }
            public string LegendText { get; set; } = "parcels";
            public bool IsVisible { get; set; }
            public ISvVectorSet DataSet { get; }
            public ICollection<IFeature> Selection { get; } = new List<IFeature>();
            public void Select(IFeature feature) => Selection.Add(feature);
            public void Invalidate() { }
        }

        /// <summary>
        /// Builds a template cell with its width in twips (Dxa), an optional vertical merge and a
        /// bold, centred run; null text becomes an empty run, so a merge-continue cell has no text.
        /// </summary>
        static W.TableCell Cell(int twips, string text, W.MergedCellValues? merge = null)
        {
            var properties = new W.TableCellProperties(new W.TableCellWidth { Width = twips.ToString(), Type = W.TableWidthUnitValues.Dxa });
            if (merge != null) properties.VerticalMerge = new W.VerticalMerge { Val = merge };
            var run = new W.Run(new W.RunProperties(new W.Bold()), new W.Text(text ?? ""));
            return new W.TableCell(properties, new W.Paragraph(new W.ParagraphProperties(new W.Justification { Val = W.JustificationValues.Center }), run));
        }

        /// <summary>
        /// Every row is 750 twips high; at 1440 twips and 96 px an inch that is 50 px, and a
        /// 3000-twip cell is 200 px wide, which gives the 200 x 100 px picture cell.
        /// </summary>
        static W.TableRow Row(params W.TableCell[] cells) => new W.TableRow(new[] { new W.TableRowProperties(new W.TableRowHeight { Val = 750U }) }.Concat<DocumentFormat.OpenXml.OpenXmlElement>(cells));

        /// <summary>Table 0: owner and scale; table 1: the map picture merged over two rows of 50 px (200 x 100 px).</summary>
        static byte[] Template()
        {
            // ToArray is read after the using block because the package is written to the stream
            // when the document is disposed; MemoryStream.ToArray also works on a closed stream.
            var ms = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(ms, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                // Body order matters to the assertions: table 0 with the owner and scale cells, an
                // empty paragraph, table 1 with the merged map cell, then a paragraph holding a
                // page break.
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(
                    new W.Table(Row(Cell(1500, "owner"), Cell(1500, "scale"))),
                    new W.Paragraph(),
                    new W.Table(Row(Cell(3000, "map", W.MergedCellValues.Restart), Cell(1500, "a")), Row(Cell(3000, null, W.MergedCellValues.Continue), Cell(1500, "b"))),
                    new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page }))));
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Writes a polygon package with three features whose boxes are 100 x 50, 1000 x 100 and 50
        /// x 100, each with an owner attribute under the same sp_id.
        /// </summary>
        static string Parcels()
        {
            var metadata = Part007Tests.Metadata("vector");
            metadata["shapetype"] = "polygon";
            string file = TestPackage.Create(Path.Combine(TestPackage.NewFolder(), "parcels.velritix"), metadata);
            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", file)))
            {
                // The package opens only with the password that VelritixManagement.GetPassWords
                // gives for this file, and SetPassword must come before Open.
                connection.SetPassword(VelritixManagement.GetPassWords(file));
                connection.Open();
                TestPackage.Execute(connection, "CREATE TABLE geometry (sp_id INTEGER, shape TEXT)");
                TestPackage.Execute(connection, "CREATE TABLE attribute (sp_id INTEGER, owner TEXT)");
                var boxes = new[] { (100, 50, "ann"), (1000, 100, "bob"), (50, 100, "cy") };
                for (int i = 0; i < boxes.Length; i++)
                {
                    var (w, h, owner) = boxes[i];
                    // Each ring starts and ends at (0,0), so it is closed; sp_id counts from 1 and
                    // matches the attribute row inserted next.
                    TestPackage.Execute(connection, "INSERT INTO geometry VALUES (@p0, @p1)", i + 1, $"{{\"rings\":[[[0,0],[{w},0],[{w},{h}],[0,{h}],[0,0]]]}}");
                    TestPackage.Execute(connection, "INSERT INTO attribute VALUES (@p0, @p1)", i + 1, owner);
                }
            }
            return file;
        }

        static List<W.Table> Tables(MemoryStream stream)
        {
            // Reads a copy of the bytes so the output stream is left as it is, and clones each
            // table so the returned tables stay usable after the document is disposed.
            using (var doc = WordprocessingDocument.Open(new MemoryStream(stream.ToArray()), false))
            {
                return doc.MainDocumentPart.Document.Body.Elements<W.Table>().Select(x => (W.Table)x.CloneNode(true)).ToList();
            }
        }

        [Fact]
        public void TheReportWritesAPagePerFeatureWithItsAttributeScaleAndPicture()
        {
            SnapshotConfigDatabase config = NewHistory().MapManagementCollection.AddMapManagement("/data/city.proj").SnapshotConfigManagement.AddSnapshotConfigDatabase("parcels");
            var record = new SnapshotConfigRecord { LayerLegendText = "parcels", WordBuffer = Template() };
            // The text info uses the default table, row and cell 0, the owner cell of table 0; the
            // scale goes to cell 1 of that table and takes its scale from the "map" picture, drawn
            // in table 1 with the parcels layer.
            record.SnapshotConfigInfos.Add(new SnapshotConfigTextInfo { Name = "owner", Field = "owner" });
            record.SnapshotConfigInfos.Add(new SnapshotConfigScaleInfo { Name = "scale", CellIndex = 1, PictureName = "map" });
            record.SnapshotConfigInfos.Add(new SnapshotConfigImageInfo { Name = "map", TableIndex = 1, Layers = { "parcels" } });
            config.SnapshotConfigTable.UpdateSnapshotConfigRecord(record);

            // The caller: the template from the record, the layer by its legend text, the target saved.
            record = config.SnapshotConfigTable.GetSnapshotConfigRecord();
            var map = new SvMap();
            map.Layers.Add(new ParcelLayer((ISvVectorSet)new SvDataProvider().Open(Parcels())));
            // The layer is found by the record's legend text, "parcels", which is the default
            // LegendText of ParcelLayer.
            var layer = (ISvMapVectorLayer)map.GetSvMapLayers(x => x.LegendText == record.LayerLegendText).Single();
            var output = new MemoryStream();
            var progress = new List<int>();
            using (DocX origin = DocX.Load(new MemoryStream(record.WordBuffer)))
            using (DocX target = DocX.Create(output))
            {
                var helper = new MultiSnapshotHelper(map, origin, target, layer, config);
                // Only the progress value is kept; null means no cancellation token.
                helper.DoSnapshot((caption, value, max) => progress.Add(value), null);
                target.Save();

                // The picture's extent is drawn at the scale written: 200 px at 1:2000 and 96 dpi.
                var extent = new Extent(0, 0, 100, 50);
                var rect = new Rectangle(0, 0, 200, 100);
                // 100 map units over 200 px is 0.5 per pixel, and a pixel covers 0.0254 / 96 at
                // scale 1, so the exact scale is 0.5 × 96 / 0.0254 ≈ 1890; 2000 is expected, and
                // the width widens to about 105.83.
                helper.CalculateSuitableExtent(extent, ref rect, out double scale);
                Assert.Equal(2000, scale);
                Assert.Equal(200 * 2000 * 0.0254 / 96, extent.Width, 6);
                // A horizontal line and a point: an extent with no height or no size at all.
                extent = new Extent(0, 0, 100, 0);
                // The zero height is passed over; the width alone gives 1:2000, and the height is
                // set to what 100 px covers at that scale, about 52.92.
                helper.CalculateSuitableExtent(extent, ref rect, out scale);
                Assert.Equal(2000, scale);
                Assert.Equal(100 * 2000 * 0.0254 / 96, extent.Height, 6);
                extent = new Extent(5, 5, 5, 5);
                helper.CalculateSuitableExtent(extent, ref rect, out scale);
                // With no size at all the scale falls to 500 and the extent is centred on the
                // point: MinX is 5 minus half of 200 px at 1:500, about 5 − 13.23.
                Assert.Equal(500, scale);
                Assert.Equal(5 - 100 * 500 * 0.0254 / 96, extent.MinX, 6);
            }
            // Three features give 33, 66 and 100, the share done as a whole percentage after each
            // one.
            Assert.Equal(new[] { 33, 66, 100 }, progress);
            // The helper leaves no feature selected on the layer once it is done.
            Assert.Empty(layer.Selection);
            List<W.Table> tables = Tables(output);
            Assert.Equal(6, tables.Count);
            // Each feature adds its copy of both template tables; the scales fit rounding up to a
            // whole thousand: the 1000 x 100 box needs ≈18898, written as 1:19000, and the 50 x
            // 100 box ≈3780 from its height, written as 1:4000.
            Assert.Equal(new[] { "ann|1:2000", "bob|1:19000", "cy|1:4000" }, new[] { 0, 2, 4 }.Select(i => string.Join("|", tables[i].Descendants<W.TableCell>().Select(c => c.InnerText))));
            W.Paragraph owner = tables[0].Descendants<W.Paragraph>().First();
            // The filled cell keeps the template's bold run and centred paragraph.
            Assert.Equal((true, W.JustificationValues.Center), (owner.Descendants<W.Bold>().Any(), owner.ParagraphProperties.Justification.Val.Value));
            // Tables 1, 3 and 5 each hold one drawing, the map picture of one feature.
            Assert.All(new[] { 1, 3, 5 }, i => Assert.Single(tables[i].Descendants<W.Drawing>()));
            // The three pictures carry distinct drawing ids, so pictures inserted into one
            // document do not share an id.
            Assert.Equal(3, tables.SelectMany(x => x.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>()).Select(x => x.Id.Value).Distinct().Count());

            // Cancelling stops before the next feature.
            var cancel = new CancellationTokenSource();
            output = new MemoryStream();
            using (DocX origin = DocX.Load(new MemoryStream(record.WordBuffer)))
            using (DocX target = DocX.Create(output))
            {
                // The first progress callback cancels, so only the first feature's two tables are
                // written.
                new MultiSnapshotHelper(map, origin, target, layer, config).DoSnapshot((caption, value, max) => cancel.Cancel(), cancel);
                target.Save();
            }
            Assert.Equal(2, Tables(output).Count);
        }
    }
}
