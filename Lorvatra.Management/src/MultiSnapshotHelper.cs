/*
 * Fills a Word template once for each feature of a vector layer and appends every filled copy to a
 * target document. The constructor loads the configuration record and the screen DPI. DoSnapshot
 * selects each feature in turn, copies the origin document, runs ReplaceDoc and then ReplaceCell
 * for every config entry, and inserts the copy. ReplaceCell writes one of three things into a
 * cell: a value from the feature's data row, a map image printed into the cell's size, or a "1:N"
 * scale. The scale is computed through CalculateCellSize and CalculateSuitableExtent for the
 * picture's cell. The layer selection and the map layers' visibility are shared state changed
 * during the run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Controls;
using DotSpatial.Symbology;
using Novacode;
using Lorvatra.Controls;
using Extent = DotSpatial.Data.Extent;
using Image = System.Drawing.Image;
using Paragraph = Novacode.Paragraph;
using Table = Novacode.Table;
using Alignment = Novacode.Alignment;
using System.Threading;
using Lorvatra.Data;

namespace Lorvatra.Management
{
    public class MultiSnapshotHelper
    {
        private SvMap _map;
        private DocX _originDoc;
        private DocX _targetDoc;
        /// <summary>
        /// Horizontal screen DPI, 96 until the constructor reads it; used to turn map units per
        /// pixel into a scale denominator and back.
        /// </summary>
        private double _dpi;
        private ISvMapVectorLayer _vectorLayer;
        /// <summary>
        /// Read once in the constructor; changes saved to the database afterwards are not seen by
        /// this instance.
        /// </summary>
        private SnapshotConfigRecord _snapshotConfigRecord;


        public SvMap Map
        {
            get { return this._map; }
        }

        public DocX OriginDoc
        {
            get { return this._originDoc; }
        }

        public DocX TargetDoc
        {
            get { return this._targetDoc; }
        }

        private ISvMapVectorLayer VectorLayer
        {
            get { return this._vectorLayer; }
        }

        public ISvVectorSet VectorVelritixSet
        {
            get { return this.VectorLayer.DataSet; }
        }

        private SnapshotConfigRecord SnapshotConfigRecord
        {
            get { return this._snapshotConfigRecord; }
            set { this._snapshotConfigRecord = value; }
        }
        /// <summary>
        /// 绘制快照
        /// </summary>
        /// <param name="map">地图</param>
        /// <param name="originDoc">原始文档</param>
        /// <param name="targetDoc">目的文档</param>
        /// <param name="vectorLayer">快照图层</param>
        /// <param name="snapshotConfigDatabase">快照配置数据库</param>
        public MultiSnapshotHelper(ISvMap map, DocX originDoc, DocX targetDoc, ISvMapVectorLayer vectorLayer, SnapshotConfigDatabase snapshotConfigDatabase)
        {
            this._map = map as SvMap;
            this._originDoc = originDoc;
            this._targetDoc = targetDoc;
            this._vectorLayer = vectorLayer;
            // The record is null when the configuration table has no rows.
            this._snapshotConfigRecord = snapshotConfigDatabase.SnapshotConfigTable.GetSnapshotConfigRecord();
            this._dpi = 96;
            // A Graphics for the desktop window (handle zero) reports the screen DPI, which
            // replaces the 96 default.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                _dpi = graphics.DpiX;
            }
        }
        /// <summary>
        /// 快照图层
        /// </summary>
        /// <param name="reportProgress">回调</param>
        /// <param name="cancellationTokenSource">取消令牌</param>
        public void DoSnapshot(ReportProgressHandler reportProgress, CancellationTokenSource cancellationTokenSource)
        {
            // Features are reloaded first, so the count below and the loop both use the reloaded
            // list.
            this.VectorVelritixSet.ReLoadFeatures(true);
            // The 1 only avoids dividing by zero; with no features the loop never runs and nothing
            // is reported. With 8 features each step is 12.5, so progress after floor goes 12, 25,
            // 37, 50 and so on up to 100.
            double percentPerFeature = 1;
            if (VectorVelritixSet.Features.Count != 0)
            {
                percentPerFeature = 100.0 / VectorVelritixSet.Features.Count;
            }
            int i = 0;
            foreach (IFeature feature in VectorVelritixSet.Features)
            {
                // Cancellation is checked only before a feature; a feature already started is
                // filled and inserted.
                if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested == true)
                {
                    break;
                }

                // The feature stays selected while its copy is filled, including while a picture
                // cell prints the map, and the selection is cleared after insertion.
                this.VectorLayer.Select(feature);

                // Each feature gets a fresh copy so the template's cells are intact for the next
                // feature; the copy is disposed once its content is in the target.
                using (DocX docCopy = this.OriginDoc.Copy())
                {
                    ReplaceDoc(docCopy, feature);
                    this.TargetDoc.InsertDocument(docCopy, true);
                }
                this.VectorLayer.Selection.Clear();
                i++;
                int progress = (int)Math.Floor(percentPerFeature * i);
                // Clamps in case floating-point rounding pushes the last step above 100.
                progress = progress > 100 ? 100 : progress;
                // A null callback only skips the report; the loop still runs.
                if (reportProgress == null)
                {
                    continue;
                }
                reportProgress("当前进度：", progress, 100 );
            }
        }
        /// <summary>
        /// 计算合适的范围，以达到图形输出对比例的要求
        /// </summary>
        /// <param name="srcExtent">原始视野</param>
        /// <param name="srcRect">原始矩形</param>
        /// <param name="scaleFactor">产生的比例尺系数</param>
        public void CalculateSuitableExtent(Extent srcExtent, ref Rectangle srcRect, out double scaleFactor)
        {
            // f is the map units per pixel, taken from whichever rectangle side limits the extent
            // when it is fitted with its aspect ratio kept. Example: an extent of 1000 x 500 in a
            // 400 x 300 rectangle has aspect 2, so w is 400 and h is 200, which fits under 300,
            // giving f = 1000 / 400 = 2.5.
            double aspectRatio = srcExtent.Width / srcExtent.Height;
            double w = srcRect.Width;
            double h = srcRect.Height;
            double f = srcExtent.Width / srcRect.Width;

            if (aspectRatio > 1)
            {
                w = srcRect.Width;
                h = srcRect.Width / aspectRatio;
                if (h > srcRect.Height)
                {
                    h = srcRect.Height;
                    w = srcRect.Height * aspectRatio;
                    f = srcExtent.Height / srcRect.Height;
                }
            }
            else
            {
                // With an aspect of 1 or less, height is fitted first, and width is used only if
                // the fitted width would overflow the rectangle.
                h = srcRect.Height;
                w = srcRect.Height * aspectRatio;
                f = srcExtent.Height / srcRect.Height;
                if (w > srcRect.Width)
                {
                    w = srcRect.Width;
                    h = srcRect.Width / aspectRatio;
                    f = srcExtent.Width / srcRect.Width;
                }
            }

            // Extra margin needed on each side so the extent fills the whole rectangle at f units
            // per pixel, also when the extent has no width or height; negative values are clamped
            // to zero.
            double widthMargin = (srcRect.Width * f - srcExtent.Width) / 2;
            widthMargin = widthMargin > 0 ? widthMargin : 0;
            // Continuing the example: the width margin is (400 × 2.5 − 1000) / 2 = 0 and the
            // height margin is (300 × 2.5 − 500) / 2 = 125, so the extent becomes 1000 x 750.
            double heightMargin = (srcRect.Height * f - srcExtent.Height) / 2;
            heightMargin = heightMargin > 0 ? heightMargin : 0;
            // ExpandBy changes the caller's Extent object, and ReplaceCell then prints that
            // widened extent.
            srcExtent.ExpandBy(widthMargin, heightMargin);

            //f是每个像素对应多少米,_dpi是每英寸多少点
            scaleFactor = (f * _dpi) / 0.0254;
            // Rounds to a multiple of 500 that is always strictly above the value: 9449 becomes
            // 9500, and an exact 9000 also becomes 9500.
            scaleFactor = Math.Floor(scaleFactor / 500 + 1) * 500;

            // The rounded scale gives back about 9500 × 0.0254 / 96 ≈ 2.514 units per pixel,
            // slightly more than f, so the extent grows to about 1005 x 754.
            double unitsPerPixel = scaleFactor * 0.0254 / _dpi;

            // Widens the extent further so that it is drawn at the rounded scale in the same
            // rectangle; a point (f is 0) gets the rectangle at 1:500.
            srcExtent.ExpandBy((srcRect.Width * unitsPerPixel - srcExtent.Width) / 2, (srcRect.Height * unitsPerPixel - srcExtent.Height) / 2);
        }

        /// <summary>
        /// The width is the cell's own. The height is its row's height, unless GetvMergeCellsIndex
        /// returns entries; then it is the sum of every row from the smallest to the largest row
        /// index in them. A cell for which IsvMerge holds but IsStartvMerge does not leaves the
        /// list null and keeps its row height.
        /// </summary>
        private void CalculateCellSize(Table table, int rowIndex, int cellIndex, out double cellWidth, out double cellHeight)
        {
            Row r = table.Rows[rowIndex];
            Cell c = r.Cells[cellIndex];
            List<int[]> list = null;
            if (HelperFunctions.IsvMerge(c) == true)
            {
                if (HelperFunctions.IsStartvMerge(c) == true)
                {
                    list = HelperFunctions.GetvMergeCellsIndex(table, rowIndex, cellIndex);
                }
            }
            else
            {
                list = HelperFunctions.GetvMergeCellsIndex(table, rowIndex, cellIndex);
            }

            cellWidth = c.Width;
            cellHeight = r.Height;
            if (list != null && list.Count > 0)
            {
                cellHeight = 0;
                List<int> rowIndexes = list.Select(x=>x[0]).ToList();
                int min = rowIndexes.Min();
                int max = rowIndexes.Max();
                // Example: entries with row indexes 2 and 4, and row heights of 30, 40 and 50,
                // give a height of 120.
                for (int i = min; i <= max; i++)
                {
                    cellHeight = cellHeight + table.Rows[i].Height;
                }
            }
        }

        private void ReplaceCell(DocX doc, SnapshotConfigInfo configInfo, IFeature ft)
        {
            Table tb = doc.Tables[configInfo.TableIndex];
            Row r = tb.Rows[configInfo.RowIndex];
            Cell c = r.Cells[configInfo.CellIndex];
            Formatting f = new Formatting();
            Alignment alignment = Alignment.left;
            // The cell needs at least one paragraph; its first run's formatting and its alignment
            // are captured before clearing, so the new content keeps the template's look.
            Paragraph p = c.Paragraphs[0];
            if (p.MagicText.Count > 0)
            {
                f = p.MagicText[0].formatting;
            }
            alignment = p.Alignment;
            
            // Removing from the last index down keeps the remaining indexes valid.
            for (int i = c.Paragraphs.Count - 1; i >= 0; i--)
            {
                c.RemoveParagraphAt(i);
            }

            switch (configInfo.SnapshotConfigInfoType)
            {
                case SnapshotConfigInfoType.Scale:
                    {
                        SnapshotConfigScaleInfo scaleInfo = configInfo as SnapshotConfigScaleInfo;
                        double scaleFactor = 0;
                        // Without a picture name nothing is computed and the cell reads "1:0".
                        if (!string.IsNullOrEmpty(scaleInfo.PictureName))
                        {
                            // The picture entry is found by Name, and that picture's cell is
                            // measured, not this one. This makes the same calls as the Picture
                            // case, so the scale matches the printed map.
                            SnapshotConfigImageInfo imageInfo = SnapshotConfigRecord.SnapshotConfigInfos.FirstOrDefault(x => x.Name == scaleInfo.PictureName) as SnapshotConfigImageInfo;
                            double w;
                            double h;
                            this.CalculateCellSize(doc.Tables[imageInfo.TableIndex], imageInfo.RowIndex, imageInfo.CellIndex, out w, out h);
                            Extent ex = ft.Geometry.EnvelopeInternal.ToExtent();
                            Rectangle rect = new Rectangle(0, 0, (int)w, (int)h);
                            this.CalculateSuitableExtent(ex, ref rect, out scaleFactor);
                        }

                        Paragraph scaleParagraph = c.InsertParagraph(string.Format("1:{0}", scaleFactor.ToString()), false, f);
                        scaleParagraph.Alignment = alignment;
                    }
                    break;
                case SnapshotConfigInfoType.Text:
                    {
                        SnapshotConfigTextInfo textInfo = configInfo as SnapshotConfigTextInfo;

                        Paragraph textParagraph = null;
                        // f is null only when the template's first run carried null formatting;
                        // the text is then inserted without formatting.
                        if (f == null)
                        {
                            textParagraph = c.InsertParagraph(ft.DataRow[textInfo.Field].ToString(), false);
                        }
                        else
                        {
                            textParagraph = c.InsertParagraph(ft.DataRow[textInfo.Field].ToString(), false, f);
                        }
                        textParagraph.Alignment = alignment;
                    }
                    break;
                case SnapshotConfigInfoType.Picture:
                    {
                        SnapshotConfigImageInfo imageInfo = configInfo as SnapshotConfigImageInfo;

                        // A map layer is made visible only if its legend text is in this entry's
                        // Layers. The setting remains after the cell is done, and every Picture
                        // cell sets it again for all layers.
                        ISvMapLayer[] list = this.Map.GetSvMapLayers(null);
                        foreach (ISvMapLayer layer in list)
                        {
                            if (imageInfo.Layers.Contains(layer.LegendText))
                            {
                                layer.IsVisible = true;
                            }
                            else
                            {
                                layer.IsVisible = false;
                            }
                        }
                        double cellWidth;
                        double cellHeight;
                        this.CalculateCellSize(tb, configInfo.RowIndex, configInfo.CellIndex, out cellWidth, out cellHeight);
                        Extent ex = ft.Geometry.EnvelopeInternal.ToExtent();
                        // The bitmap's pixel size is the cell size truncated to int.
                        Rectangle rect = new Rectangle(0, 0, (int)cellWidth, (int)cellHeight);
                        double scaleFactor = 0;
                        this.CalculateSuitableExtent(ex, ref rect, out scaleFactor);
                        using (var bitmap = new Bitmap(rect.Width, rect.Height))
                        {

                            using (var graphics = Graphics.FromImage(bitmap))
                            {
                                this.Map.Print(graphics, rect, ex);
                            }
                            using (var ms = new MemoryStream())
                            {
                                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                // Rewinds the stream so that AddImage reads the JPEG from its
                                // start.
                                ms.Seek(0, SeekOrigin.Begin);
                                Novacode.Image image = doc.AddImage(ms, "image/jpeg");
                                Picture picture = image.CreatePicture();
                                picture.Width = rect.Width;
                                picture.Height = rect.Height;
                                Paragraph paragraph = c.InsertParagraph();
                                Paragraph pictureParagraph = paragraph.InsertPicture(picture, 0);
                                // The leftover width is split evenly into left and right margins:
                                // a cell width of 500 and a bitmap of 400 give 50 on each side.
                                c.MarginLeft = (c.Width - bitmap.Width) / 2;
                                c.MarginRight = (c.Width - bitmap.Width) / 2;
                                pictureParagraph.Alignment = Alignment.center;
                            }
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Every config entry is applied to the copy in list order, each writing to its own
        /// addressed cell for this feature.
        /// </summary>
        private void ReplaceDoc(DocX docCopy, IFeature ft)
        {
            foreach (var info in this.SnapshotConfigRecord.SnapshotConfigInfos)
            {
                ReplaceCell(docCopy, info, ft);
            }
        }
    }
}
