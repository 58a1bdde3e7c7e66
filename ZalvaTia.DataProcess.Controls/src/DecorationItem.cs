/*
 * Wraps a line decoration so it can be edited and previewed. The property setters write straight
 * through to the wrapped decoration and raise change notifications. The item listens to its own
 * PropertyChanged event, so most of those notifications re-render a small preview bitmap of the
 * decoration along a horizontal line. A command opens a symbolizer dialog on the decoration's
 * symbol and, on acceptance, raises a change that refreshes the preview.
 */
using Lorvatra;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ZalvaTia.DataProcess.Controls
{
    public class DecorationItem : PreviewItem
    {
        private DotSpatial.Symbology.ILineDecoration _decoration = null;
        public DotSpatial.Symbology.ILineDecoration Decoration 
        {
            get { return _decoration; }
            set 
            {
                _decoration = value;
                UpdatePreview();
                OnPropertyChanged("Decoration");
            }
        }

        /// <summary>
        /// With no decoration, these getters return 0 or false, and their setters are dropped
        /// without raising any notification.
        /// </summary>
        public int NumSymbols 
        {
            get 
            {
                return _decoration != null ? _decoration.NumSymbols : 0;
            }
            set 
            {
                if (_decoration != null)
                {
                    _decoration.NumSymbols = value;
                    OnPropertyChanged("NumSymbols");
                }
            }
        }
        public bool FlipAll 
        {
            get
            {
                return _decoration != null && _decoration.FlipAll;
            }
            set
            {
                if (_decoration != null)
                {
                    _decoration.FlipAll = value;
                    OnPropertyChanged("FlipAll");
                }
            }
        }
        public bool FlipFirst
        {
            get 
            {
                return _decoration != null && _decoration.FlipFirst;
            }
            set 
            {
                if (_decoration != null)
                {
                    _decoration.FlipFirst = value;
                    OnPropertyChanged("FlipFirst");
                }
            }
        }
        public bool RotateWithLine
        {
            get
            {
                return _decoration != null && _decoration.RotateWithLine;
            }
            set
            {
                if (_decoration != null)
                {
                    _decoration.RotateWithLine = value;
                    OnPropertyChanged("RotateWithLine");
                }
            }
        }

        public DelegateCommand SetupDecorationCmd { get; set; }

        public DecorationItem()
        {
            // Subscribing to its own event lets each forwarding setter rely on the handler to
            // redraw the preview.
            this.PropertyChanged += DecorationItem_PropertyChanged;

            SetupDecorationCmd = new DelegateCommand() { ExecuteCommand = SetupDecoration };
        }

        void DecorationItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes named Preview or IsSelected do not cause a re-render.
            if (e.PropertyName != "Preview" && e.PropertyName != "IsSelected")
            {
                UpdatePreview();
            }
        }

        public override void UpdatePreview()
        {
            if (Decoration == null)
            {
                return;
            }
            const int width = 80;
            // Height starts at a 20 pixel floor and grows to the symbol's larger dimension,
            // rounded up. For a 12.3 by 30.2 symbol, the height is 31, so the bitmap is 81 by 32.
            int height = 20;
            DotSpatial.Symbology.Size2D size = Decoration.Symbol.GetSize();
            height = Math.Max((int)Math.Ceiling(Math.Max(size.Width, size.Height)), height);
            using (Bitmap bmp = new Bitmap(width + 1, height + 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        // The line runs at mid-height, using integer division, with a 10 pixel
                        // margin at each end. At height 31, it goes from (10,15) to (70,15).
                        gp.AddLine(10, height / 2, width - 10, height / 2);
                        Decoration.Draw(g, gp, 1);
                    }
                }
                Preview = BitmapHelper.BitmapToBitmapImage(bmp, ImageFormat.Png);
            }
        }
        private void SetupDecoration(object obj)
        {
            if (Decoration != null)
            {
                FeatureSymbolizerWindow wnd = new FeatureSymbolizerWindow(Decoration.Symbol, null);
                // The dialog edits Decoration.Symbol in place. Raising Decoration afterwards makes
                // the handler redraw the preview with the edited symbol.
                if (wnd.ShowDialog().Value)
                {
                    OnPropertyChanged("Decoration");
                }
            }
        }
    }
}
