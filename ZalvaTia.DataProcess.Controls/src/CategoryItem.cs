/*
 * Holds one category of a feature scheme and the number of features it matches, and redraws the
 * category's symbolizer into a small PNG preview each time Category is assigned. Point symbols are
 * drawn at their own size, rounded up and centred. Line symbols get a 10-pixel inset on the left
 * and right, polygon symbols also get a 2-pixel inset top and bottom, and any other symbolizer
 * fills the whole preview. An exception while drawing leaves the previous Preview in place.
 */
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra;
using System;
using System.Drawing.Drawing2D;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 分类项
    /// </summary>
    public class CategoryItem : PreviewItem
    {
        public CategoryItem(string legendText) : base(legendText)
        {
        }

        public CategoryItem(string filterExpression, string legendText) : base(filterExpression, legendText)
        {
        }

        private int _count;
        /// <summary>
        /// 相关联的要素个数
        /// </summary>
        public int Count { get { return _count; } set { _count = value; OnPropertyChanged(); } }

        private IFeatureCategory _category;
        /// <summary>
        /// 与符号相关的分类
        /// </summary>
        public IFeatureCategory Category { get { return _category; } set { _category = value; UpdatePreview(); OnPropertyChanged(); } }

        public override void UpdatePreview()
        {

            try
            {
                //生成位图的引用
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(PreviewWidth, PreviewHeight))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        //绘图矩形
                        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, PreviewWidth, PreviewHeight);
                        if (Category.Symbolizer is IPointSymbolizer)
                        {
                            //符号的尺寸
                            Size2D symbolizeSize = (Category.Symbolizer as IPointSymbolizer).GetSize();

                            //对符号Size去整
                            int symbolizeWidth = (int)Math.Ceiling(symbolizeSize.Width);
                            int symbolizeHeight = (int)Math.Ceiling(symbolizeSize.Height);

                            //重新计算
                            //使符号居中
                            int x = (PreviewWidth - symbolizeWidth) / 2;
                            // With the default 50 by 20 preview and a 7.5 by 7.5 symbol, both
                            // sides round up to 8, so x = (50 - 8) / 2 = 21 and y = (20 - 8) / 2 =
                            // 6; a symbol 60 wide gives x = -5 and is clipped at the edges.
                            int y = (PreviewHeight - symbolizeHeight) / 2;
                            bounds = new System.Drawing.Rectangle(x, y, symbolizeWidth, symbolizeHeight);
                        }
                        else if (Category.Symbolizer is ILineSymbolizer)
                        {
                            int nOffset = 10;//左右偏移
                            // For a 50 by 20 preview this is the rectangle at x 10, 30 wide and 20
                            // high.
                            bounds = new System.Drawing.Rectangle(nOffset, 0, PreviewWidth - 2 * nOffset, PreviewHeight);
                        }
                        else if (Category.Symbolizer is IPolygonSymbolizer)
                        {
                            int nOffsetX = 10;//左右偏移
                            int nOffsetY = 2;//上下偏移
                            // For a 50 by 20 preview this is the rectangle at 10, 2, 30 wide and
                            // 16 high.
                            bounds = new System.Drawing.Rectangle(nOffsetX, nOffsetY, PreviewWidth - 2 * nOffsetX, PreviewHeight - 2 * nOffsetY);
                        }
                        Category.Symbolizer.Draw(g, bounds);//依据引用绘制符号
                    }
                    // The conversion runs after the Graphics is disposed, so drawing is finished,
                    // and still inside the bitmap's using block, because the bitmap is disposed
                    // right after.
                    this.Preview = BitmapHelper.BitmapToBitmapImage(bitmap, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch//符号本身可能存在问题
            {
            }
        }

    }
}
