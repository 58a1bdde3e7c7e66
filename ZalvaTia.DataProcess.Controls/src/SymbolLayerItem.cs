/*
 * Wraps one symbol of a point symbolizer as an editable item with change notifications: size,
 * angle, colour, opacity, shape, character, font, picture file and outline. Each getter reads the
 * current Symbol through the interface that holds the value. When the symbol lacks that interface,
 * the getter returns a fixed default such as Transparent, 1, empty, Undefined, false or 0, and the
 * setter changes nothing. Assigning Symbol, directly or by changing SymbolType, puts the new
 * symbol in the symbolizer's Symbols list at the old symbol's position. UpdatePreview renders the
 * symbol centred on a bitmap of the preview size.
 */
using DotSpatial.Symbology;
using Microsoft.Win32;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// 点符号图层项：点符号化器中的一个符号（简单、字符、图片）
    /// </summary>
    public class SymbolLayerItem : GraphicsLayerItem
    {
        #region # 字段及属性

        /// <summary>
        /// Hides the base property under the point symbolizer type; the getter yields null if the
        /// base holds some other kind of symbolizer.
        /// </summary>
        public new IPointSymbolizer Symbolizer
        {
            get { return base.Symbolizer as IPointSymbolizer; }
            set { base.Symbolizer = value; }
        }

        private ISymbol _symbol;
        /// <summary>
        /// 符号，替换时同时替换符号化器中的对应项
        /// </summary>
        public ISymbol Symbol
        {
            get { return _symbol; }
            set
            {
                // The index must be taken before _symbol is replaced, because afterwards Symbol
                // returns the new value; the current symbol is expected to be in the symbolizer's
                // list.
                int index = Symbolizer.Symbols.IndexOf(Symbol);
                _symbol = value;
                Symbolizer.Symbols[index] = Symbol;
                OnPropertyChanged("Symbol");
                UpdateProperties();
            }
        }

        public ObservableCollection<SymbolType> SymbolTypes { get; private set; }

        /// <summary>
        /// 符号类型，修改时以新类型的符号替换，保留尺寸与角度
        /// </summary>
        public SymbolType SymbolType
        {
            get { return Symbol.SymbolType; }
            set
            {
                // Builds a fresh symbol of the chosen kind; any other SymbolType value returns
                // without changing anything.
                ISymbol newSymbol;
                switch (value)
                {
                    case SymbolType.Simple:
                        newSymbol = new SimpleSymbol();
                        break;
                    case SymbolType.Character:
                        newSymbol = new CharacterSymbol();
                        break;
                    case SymbolType.Picture:
                        newSymbol = new PictureSymbol();
                        break;
                    default:
                        return;
                }
                // The size is copied into a new Size2D, so the two symbols share no size object.
                // For example, an old 10×12 symbol at angle 45 gives a new 10×12 symbol at angle
                // 45, which the Symbol setter then swaps into the symbolizer.
                newSymbol.Size = new Size2D(Symbol.Size.Width, Symbol.Size.Height);
                newSymbol.Angle = Symbol.Angle;
                Symbol = newSymbol;
                OnPropertyChanged("SymbolType");
            }
        }

        public double Width
        {
            get { return Symbol.Size.Width; }
            // Writes into the symbol's existing size object rather than giving it a new one.
            set { Symbol.Size.Width = value; OnPropertyChanged("Width"); }
        }

        public double Height
        {
            get { return Symbol.Size.Height; }
            set { Symbol.Size.Height = value; OnPropertyChanged("Height"); }
        }

        public double Angle
        {
            get { return Symbol.Angle; }
            set { Symbol.Angle = value; OnPropertyChanged("Angle"); }
        }

        /// <summary>
        /// 颜色（简单、字符符号）
        /// </summary>
        public Color Color
        {
            // A picture symbol is not colourable here, so it reads as Transparent and colour edits
            // are ignored.
            get { return (Symbol as IColorable)?.Color ?? Color.Transparent; }
            set
            {
                if (Symbol is IColorable colorable)
                {
                    colorable.Color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public float Opacity
        {
            get { return (Symbol as IColorable)?.Opacity ?? 1; }
            set
            {
                if (Symbol is IColorable colorable)
                {
                    colorable.Opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
        }

        public List<PointShape> PointShapes { get; private set; }

        /// <summary>
        /// 形状（简单符号）
        /// </summary>
        public PointShape PointShape
        {
            get { return (Symbol as ISimpleSymbol)?.PointShape ?? PointShape.Undefined; }
            set
            {
                if (Symbol is ISimpleSymbol simpleSymbol)
                {
                    simpleSymbol.PointShape = value;
                    OnPropertyChanged("PointShape");
                }
            }
        }

        /// <summary>
        /// 字符（字符符号）
        /// </summary>
        public string Character
        {
            // The character is shown as a one-character string. The setter stores only the first
            // character, so "AB" stores 'A'; a null or empty value is ignored.
            get { return (Symbol as ICharacterSymbol)?.Character.ToString() ?? string.Empty; }
            set
            {
                if (Symbol is ICharacterSymbol characterSymbol && !string.IsNullOrEmpty(value))
                {
                    characterSymbol.Character = value[0];
                    OnPropertyChanged("Character");
                }
            }
        }

        public string FontFamilyName
        {
            get { return (Symbol as ICharacterSymbol)?.FontFamilyName ?? string.Empty; }
            set
            {
                if (Symbol is ICharacterSymbol characterSymbol)
                {
                    characterSymbol.FontFamilyName = value;
                    OnPropertyChanged("FontFamilyName");
                }
            }
        }

        /// <summary>
        /// 图片文件（图片符号）
        /// </summary>
        public string ImageFilename
        {
            get { return (Symbol as IPictureSymbol)?.ImageFilename ?? string.Empty; }
            set
            {
                if (Symbol is IPictureSymbol pictureSymbol)
                {
                    pictureSymbol.ImageFilename = value;
                    OnPropertyChanged("ImageFilename");
                }
            }
        }

        public DelegateCommand SetupImageFilenameCmd { get; set; }

        /// <summary>
        /// 边线（简单、图片符号）
        /// </summary>
        public bool UseOutline
        {
            get { return (Symbol as IOutlinedSymbol)?.UseOutline ?? false; }
            set
            {
                if (Symbol is IOutlinedSymbol outlinedSymbol)
                {
                    outlinedSymbol.UseOutline = value;
                    OnPropertyChanged("UseOutline");
                }
            }
        }

        public Color OutlineColor
        {
            get { return (Symbol as IOutlinedSymbol)?.OutlineColor ?? Color.Transparent; }
            set
            {
                if (Symbol is IOutlinedSymbol outlinedSymbol)
                {
                    outlinedSymbol.OutlineColor = value;
                    OnPropertyChanged("OutlineColor");
                }
            }
        }

        public double OutlineWidth
        {
            get { return (Symbol as IOutlinedSymbol)?.OutlineWidth ?? 0; }
            set
            {
                if (Symbol is IOutlinedSymbol outlinedSymbol)
                {
                    outlinedSymbol.OutlineWidth = value;
                    OnPropertyChanged("OutlineWidth");
                }
            }
        }

        #endregion

        public SymbolLayerItem(IPointSymbolizer symbolizer, ISymbol symbol)
        {
            // Wires the command to SetupImageFilename, the file picker below.
            SetupImageFilenameCmd = new DelegateCommand() { ExecuteCommand = SetupImageFilename };
            _symbol = symbol;
            // The three kinds the SymbolType setter can build; choosing any other value would
            // change nothing.
            SymbolTypes = new ObservableCollection<SymbolType>() { SymbolType.Simple, SymbolType.Character, SymbolType.Picture };
            // Lists every PointShape value, Undefined included, for selection.
            PointShapes = Enum.GetValues(typeof(PointShape)).Cast<PointShape>().ToList();
            Symbolizer = symbolizer;
        }

        public override void UpdatePreview()
        {
            var symbol = Symbol;
            // Without a symbol, Preview keeps its previous image.
            if (symbol != null)
            {
                using (Bitmap bmp = new Bitmap(PreviewWidth, PreviewHeight))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // Moves the origin to the bitmap's centre, so a symbol drawn around the
                        // origin appears centred. For example, a 32×32 preview puts the origin at
                        // (16,16); the symbol is then drawn at scale 1.
                        g.TranslateTransform(PreviewWidth / 2f, PreviewHeight / 2f);
                        symbol.Draw(g, 1);
                    }
                    // The bitmap is converted to a PNG image before the using block disposes it.
                    Preview = BitmapHelper.BitmapToBitmapImage(bmp, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        private void SetupImageFilename(object obj)
        {
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Title = "请选择图片",
                Filter = "*.png|*.png"
            };
            // ShowDialog returns a nullable bool, and Value is true only when the user confirms a
            // file.
            if (ofd.ShowDialog().Value)
            {
                // This goes through the ImageFilename setter, so the file is stored only when the
                // current symbol is a picture symbol.
                ImageFilename = ofd.FileName;
            }
        }
    }
}
