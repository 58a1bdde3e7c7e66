/*
 * Declares the shared enums, a per-level resolution record and the interfaces for package classes;
 * IBaseVelritix adds only the MetadataInfo property to the database and file contracts.
 */
namespace Lorvatra.Velritix
{
    public enum UnitsType
    {
        Unknown,
        Meters,
        Degree
    }

    /// <summary>
    /// Package kinds as read from the metadata; image is the value GetVelritixType starts from.
    /// </summary>
    public enum VelritixType
    {
        image,
        vector,
        graphic,
        dwg,
        online,
        graphicbytes,
        vectorbytes,
        graphicbytesfts5,
        vectorbytesfts5
    }

    /// <summary>
    /// Resolution and scale factor for one zoom level, tagged with the level number.
    /// </summary>
    public struct ResolutionInfo
    {
        public int level;
        public double resolution;
        public double scaleFactor;
    }
    /// <summary>
    /// BaseVelritix implements this and fills MetadataInfo from the metadata table during
    /// construction.
    /// </summary>
    public interface IBaseVelritix : IBaseDatabase, IBaseFile
    {
        #region » Properties (1)

        MetadataInfo MetadataInfo { get; set; }
        #endregion
    }
    /// <summary>
    /// Geometry表接口
    /// </summary>
    public interface IGeometryTable
    {
    }
    public enum PointShapeType
    {
        esriSMSCircle = 0,
        esriSMSCross = 1,
        esriSMSDiamond = 2
    }
    public enum SymbolType
    {
        esriSMS = 0,
        esriPMS = 1,
        esriSLS = 2,
        esriSFS = 3,
        esriPFS = 4
    }
}
