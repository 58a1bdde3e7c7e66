/*
 * Finds the cells of a Word table that form one vertical merge, working on the Open XML cell
 * properties under the DocX wrappers. GetvMergeCellsIndex starts at a cell that restarts a merge
 * and walks down the rows. It matches cells by grid column rather than by position in the row,
 * because horizontal spans and leading grid offsets shift those positions.
 */
using System.Collections.Generic;
using System.Linq;
using Novacode;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Lorvatra.Management
{
    /// <summary>
    /// Word 表格纵向合并单元格的辅助方法
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// 单元格是否属于纵向合并
        /// </summary>
        public static bool IsvMerge(Cell cell)
        {
            return cell.Xml.TableCellProperties?.VerticalMerge != null;
        }

        /// <summary>
        /// 单元格是否为纵向合并的起始单元格
        /// </summary>
        public static bool IsStartvMerge(Cell cell)
        {
            W.VerticalMerge merge = cell.Xml.TableCellProperties?.VerticalMerge;
            return merge?.Val != null && merge.Val.Value == W.MergedCellValues.Restart;
        }

        /// <summary>
        /// 获取从指定单元格起纵向合并的单元格索引（[行, 列]），未合并时只有它自己
        /// </summary>
        public static List<int[]> GetvMergeCellsIndex(Table table, int rowIndex, int cellIndex)
        {
            List<Row> rows = table.Rows;
            List<int[]> list = new List<int[]> { new int[] { rowIndex, cellIndex } };
            // A cell that does not restart a merge, including a continuing cell in the middle of
            // one, yields only itself.
            if (!IsStartvMerge(rows[rowIndex].Cells[cellIndex]))
            {
                return list;
            }
            int column = GridColumn(rows[rowIndex], cellIndex);
            for (int i = rowIndex + 1; i < rows.Count; i++)
            {
                List<Cell> cells = rows[i].Cells;
                // This is the cell starting at the same grid column, or -1 when no cell in this
                // row starts there.
                int index = Enumerable.Range(0, cells.Count).Where(x => GridColumn(rows[i], x) == column).DefaultIfEmpty(-1).First();
                // The run ends at a row with no merged cell in that column, or at a cell that
                // restarts a new merge.
                if (index < 0 || !IsvMerge(cells[index]) || IsStartvMerge(cells[index]))
                {
                    break;
                }
                list.Add(new int[] { i, index });
            }
            return list;
        }

        /// <summary>
        /// 单元格所在的网格列（计入横向合并的跨列）
        /// </summary>
        private static int GridColumn(Row row, int cellIndex)
        {
            // Counting starts after the row's gridBefore empty columns, and each earlier cell adds
            // its gridSpan (default 1); for example, gridBefore 1 and spans 2 and 1 put cell 2 at
            // column 4.
            int column = row.Xml.TableRowProperties?.GetFirstChild<W.GridBefore>()?.Val?.Value ?? 0;
            List<Cell> cells = row.Cells;
            for (int i = 0; i < cellIndex; i++)
            {
                column += cells[i].Xml.TableCellProperties?.GridSpan?.Val?.Value ?? 1;
            }
            return column;
        }
    }
}
