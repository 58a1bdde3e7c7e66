using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Lorvatra.Velritix
{
    public class GdalExportFunctionHelper
    {
        private const string dllName = "gdal201.dll";
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OGR_F_GetFieldAsString(HandleRef handle, int i);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OGR_F_GetFieldDefnRef(HandleRef hFeat, int fieldIndex);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OGR_Fld_GetNameRef(IntPtr hDefn);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void OGR_F_SetFieldString(HandleRef hFeat, int field, IntPtr value);


        public static int GetIntPtrSize(IntPtr strPtr)
        {
            int size = 0;
            // Counts bytes up to the first zero byte, so the result is the length of a
            // NUL-terminated native string, e.g. 3 for bytes 41 42 43 00.
            while (Marshal.ReadByte(strPtr, size) > 0 )
            {
                size = size + 1;
            }
            return size;
        }

        /// <summary>
        /// Decodes the native bytes as GBK rather than relying on default marshaling, so Chinese
        /// field text keeps its characters.
        /// </summary>
        public static string IntPtrToString(IntPtr strPtr)
        {
            int size=GetIntPtrSize(strPtr);
            byte[] byts = new byte[size];
            Marshal.Copy(strPtr, byts, 0, size);
            return Encoding.GetEncoding("GBK").GetString(byts);
        }

        /// <summary>
        /// 将字符串转换为非托管内存指针
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static IntPtr StringToIntPtr(string value)
        {
            // The unmanaged buffer returned here belongs to the caller and must be released with
            // Marshal.FreeHGlobal. The text is written in GBK, the encoding IntPtrToString reads.
            byte[] byts = Encoding.GetEncoding("GBK").GetBytes(value + "\0");
            IntPtr strPtr = Marshal.AllocHGlobal(byts.Length);
            Marshal.Copy(byts, 0, strPtr, byts.Length);
            return strPtr;
        }


        /// <summary>
        /// Feature::getFieldAsString override.  此封装函数解决了使用OSGeo.OGR.Field返回字符串时的编码问题.
        /// </summary>
        /// <param name="feat"></param>
        /// <param name="fieldIndex"></param>
        /// <returns></returns>
        public static string GetFieldAsString(OSGeo.OGR.Feature feat, int fieldIndex)
        {
            // The handle refers to the native feature, and both native calls below read from it
            // directly.
            HandleRef handle = OSGeo.OGR.Feature.getCPtr(feat);
            var p = OGR_F_GetFieldAsString(handle, fieldIndex);
            return GdalExportFunctionHelper.IntPtrToString(p);
        }
        /// <summary>
        /// 获取一个字段的名称
        /// </summary>
        /// <param name="feat"></param>
        /// <param name="fieldIndex">索引</param>
        /// <returns></returns>
        public static string GetFieldName(OSGeo.OGR.Feature feat,int fieldIndex)
        {
            HandleRef handle = OSGeo.OGR.Feature.getCPtr(feat);
            var defn = OGR_F_GetFieldDefnRef(handle, fieldIndex);
            // The name pointer is a reference owned by the field definition, so it is only read
            // here and never freed.
            var p = OGR_Fld_GetNameRef(defn);
            return GdalExportFunctionHelper.IntPtrToString(p);
        }

        /// <summary>
        /// 设置指定索引的字段值
        /// </summary>
        /// <param name="feat"></param>
        /// <param name="field">字段索引</param>
        /// <param name="value">字段值</param>
        public static void OGR_F_SetFieldString(OSGeo.OGR.Feature feat, int field,string value)
        {
            HandleRef handle = OSGeo.OGR.Feature.getCPtr(feat);
            // The GBK copy is freed right after the native setter returns, so the native side has
            // to copy the value during the call.
            var p = GdalExportFunctionHelper.StringToIntPtr(value);
            OGR_F_SetFieldString(handle, field, p);
            Marshal.FreeHGlobal(p);
        }
    }
}
