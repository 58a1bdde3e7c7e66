// Stand-in for DotSpatial.Data.Shapefile (DotSpatial is not served): opens a .shp with its .dbf and
// .prj, handing the reading on to NetTopologySuite.IO.Esri.Shapefile, into a feature set whose
// features carry the geometries and attribute rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DotSpatial.Projections;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace DotSpatial.Data
{
    public class Shapefile : FeatureSet
    {
        public static Shapefile OpenFile(string fileName, IProgressHandler progressHandler)
        {
            // Always builds a plain Shapefile, where DotSpatial returns a PointShapefile,
            // LineShapefile, PolygonShapefile or MultiPointShapefile chosen by the header's shape
            // type, so a type test against one of those fails on this result.
            var result = new Shapefile { Filename = fileName, Name = Path.GetFileNameWithoutExtension(fileName), ProgressHandler = progressHandler };
            var geometries = new List<IGeometry>();
            var records = new List<object[]>();
            using (var reader = EsriShapefile.OpenRead(fileName))
            {
                string shapeType = reader.ShapeType.ToString();
                result.FeatureType = shapeType.StartsWith("MultiPoint") ? FeatureType.MultiPoint
                    : shapeType.StartsWith("Point") ? FeatureType.Point
                    : shapeType.StartsWith("PolyLine") ? FeatureType.Line
                    : shapeType.StartsWith("Polygon") ? FeatureType.Polygon : FeatureType.Unspecified;
                foreach (var field in reader.Fields) result.DataTable.Columns.Add(field.Name);
                while (reader.Read())
                {
                    geometries.Add(reader.Geometry);
                    var values = new object[reader.Fields.Count];
                    for (int i = 0; i < values.Length; i++) values[i] = reader.Fields[i].Value ?? DBNull.Value;
                    records.Add(values);
                }
                if (!string.IsNullOrEmpty(reader.Projection)) result.Projection = ProjectionInfo.FromEsriString(reader.Projection);
            }
            // A column takes the type of its first value; a column of nulls stays text.
            for (int i = 0; i < result.DataTable.Columns.Count; i++)
            {
                foreach (var values in records)
                {
                    if (values[i] == DBNull.Value) continue;
                    result.DataTable.Columns[i].DataType = values[i].GetType();
                    break;
                }
            }
            for (int i = 0; i < geometries.Count; i++)
            {
                var row = result.DataTable.NewRow();
                row.ItemArray = records[i];
                result.Features.Add(new Feature(geometries[i]) { DataRow = row });
                if (progressHandler != null) progressHandler.Progress(result.Name, (i + 1) * 100 / geometries.Count, result.Name);
            }
            return result;
        }
    }
}
