// Stand-in for the GDAL C# bindings (OSGeo.OGR): only the members part 004 calls, each handing on to
// the OGR C API of the native GDAL library (gdal201.dll, mapped for Mono to libgdal.so.32).
using System;
using System.Runtime.InteropServices;

namespace OSGeo.OGR
{
    /// <summary>
    /// Only six OGR geometry types are named in this stub, while the GDAL bindings name many more;
    /// GetGeometryType can still return another code, such as a multi-line-string, which then
    /// appears as an unnamed value of this enum.
    /// </summary>
    public enum wkbGeometryType
    {
        wkbPoint = 1,
        wkbLineString = 2,
        wkbPolygon = 3,
        wkbMultiPolygon = 6,
        wkbGeometryCollection = 7,
        wkbLinearRing = 101,
    }

    /// <summary>Bounds filled by Geometry.GetEnvelope; laid out as the C API's OGREnvelope.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class Envelope
    {
        public double MinX;
        public double MaxX;
        public double MinY;
        public double MaxY;
    }

    /// <summary>An OGR feature; only its native handle is handed out.</summary>
    public class Feature
    {
        private HandleRef swigCPtr;

        /// <summary>
        /// Nothing in this stub sets swigCPtr, so a non-null Feature always hands out a zero
        /// handle, unlike the GDAL bindings, where a feature holds the native handle it was created
        /// with.
        /// </summary>
        public static HandleRef getCPtr(Feature obj)
        {
            return obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>An OGR geometry handle. Owned handles are destroyed on Dispose; a child got from
    /// GetGeometryRef belongs to its parent, which it keeps alive.</summary>
    public class Geometry : IDisposable
    {
        private const string dllName = "gdal201.dll";
        private HandleRef handle;
        private readonly bool owned;
        private readonly Geometry parent;

        private Geometry(IntPtr h, bool owned, Geometry parent)
        {
            handle = new HandleRef(this, h);
            this.owned = owned;
            this.parent = parent;
        }

        public Geometry(wkbGeometryType type) : this(OGR_G_CreateGeometry(type), true, null) { }

        ~Geometry() { Dispose(); }

        public void Dispose()
        {
            if (owned && handle.Handle != IntPtr.Zero)
                OGR_G_DestroyGeometry(handle);
            handle = new HandleRef(null, IntPtr.Zero);
            GC.SuppressFinalize(this);
        }

        private static Geometry Owned(IntPtr h) => h == IntPtr.Zero ? null : new Geometry(h, true, null);

        public void AddPoint_2D(double x, double y) => OGR_G_AddPoint_2D(handle, x, y);
        public int AddGeometry(Geometry other) => OGR_G_AddGeometry(handle, other.handle);
        public void CloseRings() => OGR_G_CloseRings(handle);
        public bool Contains(Geometry other) => OGR_G_Contains(handle, other.handle) != 0;
        public bool IsValid() => OGR_G_IsValid(handle) != 0;
        public bool IsEmpty() => OGR_G_IsEmpty(handle) != 0;
        public bool Intersect(Geometry other) => OGR_G_Intersects(handle, other.handle) != 0;
        public Geometry Intersection(Geometry other) => Owned(OGR_G_Intersection(handle, other.handle));
        public Geometry Union(Geometry other) => Owned(OGR_G_Union(handle, other.handle));
        public Geometry Difference(Geometry other) => Owned(OGR_G_Difference(handle, other.handle));
        public double Area() => OGR_G_Area(handle);
        public double Length() => OGR_G_Length(handle);
        public void GetEnvelope(Envelope env) => OGR_G_GetEnvelope(handle, env);
        public wkbGeometryType GetGeometryType() => OGR_G_GetGeometryType(handle);
        public int GetGeometryCount() => OGR_G_GetGeometryCount(handle);
        public int GetPointCount() => OGR_G_GetPointCount(handle);

        public Geometry GetGeometryRef(int i)
        {
            IntPtr h = OGR_G_GetGeometryRef(handle, i);
            return h == IntPtr.Zero ? null : new Geometry(h, false, this);
        }

        public void GetPoint_2D(int i, double[] argout)
        {
            OGR_G_GetPoint(handle, i, out argout[0], out argout[1], out double z);
        }

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OGR_G_CreateGeometry(wkbGeometryType type);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OGR_G_DestroyGeometry(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OGR_G_AddPoint_2D(HandleRef h, double x, double y);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_AddGeometry(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OGR_G_CloseRings(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_Contains(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_IsValid(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_IsEmpty(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_Intersects(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OGR_G_Intersection(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OGR_G_Union(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OGR_G_Difference(HandleRef h, HandleRef other);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern double OGR_G_Area(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern double OGR_G_Length(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OGR_G_GetEnvelope(HandleRef h, [Out] Envelope env);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern wkbGeometryType OGR_G_GetGeometryType(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_GetGeometryCount(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OGR_G_GetGeometryRef(HandleRef h, int i);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OGR_G_GetPointCount(HandleRef h);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OGR_G_GetPoint(HandleRef h, int i, out double x, out double y, out double z);
    }
}
