// Stand-in for the GDAL C# bindings (OSGeo.GDAL): only the raster members ImageConversion calls,
// each handing on to the GDAL C API of the native library (gdal201.dll, mapped for Mono to
// libgdal.so.32).
using System;
using System.Runtime.InteropServices;

namespace OSGeo.GDAL
{
    public enum Access
    {
        GA_ReadOnly = 0,
        GA_Update = 1
    }

    public enum DataType
    {
        GDT_Byte = 1
    }

    public static class Gdal
    {
        private const string dllName = "gdal201.dll";

        public static void AllRegister()
        {
            GDALAllRegister();
        }

        /// <summary>Opens a raster; a file GDAL cannot read throws.</summary>
        public static Dataset Open(string utf8_path, Access eAccess)
        {
            // The path is marshalled by the default ANSI rule of DllImport here, whereas the GDAL
            // bindings pass utf8_path as UTF-8 bytes, so a path with characters outside the ANSI
            // code page can open differently.
            IntPtr handle = GDALOpen(utf8_path, eAccess);
            if (handle == IntPtr.Zero) throw new ApplicationException("GDAL cannot open " + utf8_path);
            return new Dataset(handle);
        }

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void GDALAllRegister();
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GDALOpen(string pszFilename, Access eAccess);
    }

    /// <summary>An open raster: size, bands, georeferencing; Dispose closes it.</summary>
    public class Dataset : IDisposable
    {
        private const string dllName = "gdal201.dll";
        private IntPtr handle;

        internal Dataset(IntPtr handle)
        {
            this.handle = handle;
        }

        public int RasterXSize => GDALGetRasterXSize(handle);
        public int RasterYSize => GDALGetRasterYSize(handle);
        public int RasterCount => GDALGetRasterCount(handle);

        /// <summary>Top-left X, pixel width, row rotation, top-left Y, column rotation, pixel height.</summary>
        public void GetGeoTransform(double[] argout)
        {
            GDALGetGeoTransform(handle, argout);
        }

        public string GetProjectionRef()
        {
            return Marshal.PtrToStringAnsi(GDALGetProjectionRef(handle));
        }

        public Band GetRasterBand(int nBand)
        {
            return new Band(GDALGetRasterBand(handle, nBand), this);
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero) GDALClose(handle);
            handle = IntPtr.Zero;
        }

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GDALGetRasterXSize(IntPtr hDataset);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GDALGetRasterYSize(IntPtr hDataset);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GDALGetRasterCount(IntPtr hDataset);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GDALGetGeoTransform(IntPtr hDataset, [Out] double[] padfTransform);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GDALGetProjectionRef(IntPtr hDataset);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GDALGetRasterBand(IntPtr hDataset, int nBandId);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void GDALClose(IntPtr hDataset);
    }

    /// <summary>One band of a raster; it keeps its dataset alive.</summary>
    public class Band
    {
        private const string dllName = "gdal201.dll";
        private readonly IntPtr handle;
        private readonly Dataset dataset;

        internal Band(IntPtr handle, Dataset dataset)
        {
            this.handle = handle;
            this.dataset = dataset;
        }

        /// <summary>Reads a window of the band, resampled by GDAL to the buffer's size.</summary>
        public int ReadRaster(int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int buf_xSize, int buf_ySize, DataType buf_type, int pixelSpace, int lineSpace)
        {
            int error = GDALRasterIO(handle, 0, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, buf_type, pixelSpace, lineSpace);
            if (error >= 3) throw new ApplicationException("GDAL cannot read the raster window");
            return error;
        }

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GDALRasterIO(IntPtr hBand, int eRWFlag, int nXOff, int nYOff, int nXSize, int nYSize, IntPtr pData, int nBufXSize, int nBufYSize, DataType eBufType, int nPixelSpace, int nLineSpace);
    }
}
