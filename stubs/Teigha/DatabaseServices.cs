// Stand-in for Teigha.DatabaseServices (ODA's CAD engine, not served): a drawing database that
// checks a DWG file's header and holds the drawing's extents, limits and current viewport; the
// stand-in reads no entities, so a drawing's model space is empty.
using System;
using System.IO;
using System.Text;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum FileOpenMode
    {
        OpenForReadAndReadShare,
        OpenForReadAndWriteNoShare,
        OpenForReadAndAllShare
    }

    public class Database : IDisposable
    {
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            if (!Runtime.Services.IsAlive) throw new Runtime.Exception("eNotInitializedYet");
            // An empty drawing has inverted extents, as an engine reports them.
            Extmin = new Point3d(1e20, 1e20, 1e20);
            Extmax = new Point3d(-1e20, -1e20, -1e20);
            Limmin = new Point2d(0, 0);
            Limmax = new Point2d(12, 9);
            TileMode = true;
            CurrentViewport = new ViewportTableRecord
            {
                CenterPoint = new Point2d((Limmin.X + Limmax.X) / 2, (Limmin.Y + Limmax.Y) / 2),
                Width = Limmax.X - Limmin.X,
                Height = Limmax.Y - Limmin.Y
            };
        }

        public string Filename { get; private set; }
        /// <summary>The DWG version code from the file header, e.g. AC1015.</summary>
        public string Version { get; private set; }
        public Point3d Extmin { get; private set; }
        public Point3d Extmax { get; private set; }
        public Point2d Limmin { get; private set; }
        public Point2d Limmax { get; private set; }
        /// <summary>True while model space is the active layout.</summary>
        public bool TileMode { get; set; }
        public ViewportTableRecord CurrentViewport { get; private set; }
        public bool IsDisposed { get; private set; }

        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            if (!File.Exists(fileName)) throw new Runtime.Exception("eFileNotFound: " + fileName);
            var header = new byte[6];
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Read(header, 0, 6) < 6) throw new Runtime.Exception("eBadDwgHeader");
            }
            string version = Encoding.ASCII.GetString(header);
            if (!version.StartsWith("AC10")) throw new Runtime.Exception("eBadDwgHeader");
            Version = version;
            Filename = fileName;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>The view of the active layout that zooming changes: centre and size in world units.</summary>
    public class ViewportTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public class LayoutEventArgs : EventArgs
    {
        public LayoutEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);

    /// <summary>The layouts of the working database; the stand-in has only model space.</summary>
    public class LayoutManager
    {
        private static LayoutManager _current;

        public static LayoutManager Current
        {
            get
            {
                if (_current == null || _current.Database != HostApplicationServices.WorkingDatabase)
                    _current = new LayoutManager { Database = HostApplicationServices.WorkingDatabase };
                return _current;
            }
        }

        public Database Database { get; private set; }

        public event LayoutEventHandler LayoutSwitched;
    }
}
