// Stand-in for Teigha.GraphicsSystem (ODA's CAD engine, not served): a graphics module, its device
// and the layout device whose active view maps the drawing's current viewport onto the device's
// pixels. It draws nothing: Update only checks that the device is alive.
using System;
using System.Drawing;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.GraphicsSystem
{
    public enum InvalidationHint
    {
        kInvalidateAll
    }

    public class GsModule : RXObject
    {
        internal GsModule(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Device CreateDevice()
        {
            return new Device();
        }
    }

    public class Device : RXObject
    {
        private static readonly string[] _propertyNames = { "WindowHWND", "WindowHDC", "DoubleBufferEnabled", "EnableSoftwareHLR", "DiscardBackFaces" };

        public static Color[] DarkPalette { get; } = { Color.White, Color.Red, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Magenta };

        public RxDictionary Properties { get; } = new RxDictionary(_propertyNames);
        public Color BackgroundColor { get; set; }
        public Color[] LogicalPalette { get; private set; }
        public Rectangle Size { get; private set; } = new Rectangle(0, 0, 1, 1);
        public bool IsDisposed { get; private set; }

        public void SetLogicalPalette(Color[] palette)
        {
            LogicalPalette = palette;
        }

        public void OnSize(Rectangle rectangle)
        {
            Size = rectangle;
        }

        public void Update()
        {
            if (IsDisposed) throw new Runtime.Exception("eDeviceDisposed");
        }

        public override void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class GsModel
    {
        public void Invalidate(InvalidationHint hint)
        {
        }
    }

    public class ContextForDbDatabase : RXObject
    {
        public ContextForDbDatabase(Database database)
        {
            Database = database;
        }

        public Database Database { get; }
        public bool UseGsModel { get; set; }
    }

    public class LayoutHelperDevice : Device
    {
        private ContextForDbDatabase _context;

        public static LayoutHelperDevice SetupActiveLayoutViews(Device device, ContextForDbDatabase context)
        {
            return new LayoutHelperDevice { _context = context, BackgroundColor = device.BackgroundColor };
        }

        public GsModel Model { get; } = new GsModel();

        /// <summary>A new view object over the drawing's current viewport; dispose it after use.</summary>
        public View ActiveView
        {
            get { return new View(_context.Database.CurrentViewport, Size); }
        }
    }

    /// <summary>
    /// The viewport seen on a device: Position is the world point at the device's centre; the
    /// viewport's width and height both fit in the device, at one scale in X and Y.
    /// </summary>
    public class View : IDisposable
    {
        private readonly ViewportTableRecord _viewport;
        private readonly Rectangle _device;

        internal View(ViewportTableRecord viewport, Rectangle device)
        {
            _viewport = viewport;
            _device = device;
        }

        /// <summary>World units per device pixel.</summary>
        private double UnitsPerPixel
        {
            get { return Math.Max(_viewport.Width / Math.Max(_device.Width, 1), _viewport.Height / Math.Max(_device.Height, 1)); }
        }

        public Point3d Position
        {
            get { return new Point3d(_viewport.CenterPoint.X, _viewport.CenterPoint.Y, 0); }
        }

        public double FieldWidth
        {
            get { return UnitsPerPixel * Math.Max(_device.Width, 1); }
        }

        /// <summary>World to device pixels: device Y runs downward, the centre maps to the middle.</summary>
        public Matrix3d WorldToDeviceMatrix
        {
            get
            {
                double s = 1 / UnitsPerPixel;
                return new Matrix3d(s, 0, _device.Width / 2.0 - s * _viewport.CenterPoint.X, 0, -s, _device.Height / 2.0 + s * _viewport.CenterPoint.Y);
            }
        }

        /// <summary>Factors above 1 zoom in.</summary>
        public void Zoom(double factor)
        {
            _viewport.Width /= factor;
            _viewport.Height /= factor;
        }

        /// <summary>Moves the view by a world vector.</summary>
        public void Dolly(Vector3d vector)
        {
            _viewport.CenterPoint = new Point2d(_viewport.CenterPoint.X + vector.X, _viewport.CenterPoint.Y + vector.Y);
        }

        public void Dispose()
        {
        }
    }
}
