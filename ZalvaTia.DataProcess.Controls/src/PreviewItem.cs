/*
 * Base for list items that carry a bitmap preview, 50 by 20 pixels unless changed. Subclasses
 * override UpdatePreview, which does nothing here, and store the result in Preview.
 */
using ZalvaTia.Resources;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Drawing.Drawing2D;
using System.Windows;
using Lorvatra;

namespace ZalvaTia.DataProcess.Controls
{
    public abstract class PreviewItem : BaseItem, IPreview, INotifyPropertyChanged
    {
        private BitmapImage _preview;

        /// <summary>
        /// 预览图宽度
        /// </summary>
        private int _previewWidth = 50;
        /// <summary>
        /// 预览图高度
        /// </summary>
        private int _previewHeight = 20;
        /// <summary>
        /// The size setters only notify; redrawing at the new size is left to UpdatePreview.
        /// </summary>
        public int PreviewWidth { get { return _previewWidth; } set { _previewWidth = value; OnPropertyChanged(); } }

        public int PreviewHeight { get { return _previewHeight; } set { _previewHeight = value; OnPropertyChanged(); } }

        /// <summary>
        /// 预览内容
        /// </summary>
        public BitmapImage Preview
        {
            get { return _preview; }
            set { _preview = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Chains to the two-argument constructor, so name and text both start as the empty string;
        /// the one-argument form uses the name for both.
        /// </summary>
        public PreviewItem() : this(string.Empty)
        {
        }

        public PreviewItem(string name) : this(name, name)
        {
        }
        public PreviewItem(string name, string text) : base(name, text)
        {
        }

        /// <summary>
        /// 更新预览图
        /// </summary>
        public virtual void UpdatePreview()
        {
        }
    }
}
