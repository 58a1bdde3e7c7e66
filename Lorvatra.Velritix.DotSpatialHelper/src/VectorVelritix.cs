using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DotSpatial.Data;
using GeoAPI.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Vector package: each feature is a row of the geometry table (sp_id, shape as JSON text, the
    /// format GeometryHelper and the SQL functions read) and the attribute row with the same sp_id.
    /// </summary>
    public class VectorVelritix : DsVelritix, IVectorVelritix
    {
        public VectorVelritix(string fileName)
            : base(fileName)
        {

        }

        /// <summary>
        /// Reads the feature type from the metadata's shapetype, e.g. "point", "polyline" or
        /// "esriGeometryPolygon".
        /// </summary>
        public FeatureType GetFeatureType()
        {
            string shapeType = (MetadataInfo.Shapetype ?? string.Empty).ToLower();
            if (shapeType.Contains("multipoint")) return FeatureType.MultiPoint;
            if (shapeType.Contains("point")) return FeatureType.Point;
            if (shapeType.Contains("line")) return FeatureType.Line;
            if (shapeType.Contains("polygon")) return FeatureType.Polygon;
            return FeatureType.Unspecified;
        }

        /// <summary>
        /// Reads the features in store order, their rows made by dataTable (given the attribute
        /// table's columns when it has none). A filter expression
        /// keeps the features whose attribute row matches it; an extent keeps the features whose
        /// envelope meets it.
        /// </summary>
        public List<IFeature> GetFeatures(DataTable dataTable, string filterExpression, Extent extent)
        {
            List<IFeature> features = new List<IFeature>();
            OpenConnection();
            try
            {
                if (dataTable.Columns.Count == 0)
                {
                    dataTable.Columns.AddRange(AttributeTable.GetColumns());
                }
                Dictionary<long, DataRow> attributes = new Dictionary<long, DataRow>();
                foreach (DataRow row in AttributeTable.GetDatas(filterExpression).Rows)
                {
                    attributes[Convert.ToInt64(row["sp_id"])] = row;
                }
                using (SQLiteCommand command = Connection.CreateCommand())
                {
                    command.CommandText = "SELECT sp_id, shape FROM geometry";
                    if (extent != null)
                    {
                        command.CommandText += " WHERE soxmax(shape) >= @xmin AND soxmin(shape) <= @xmax AND soymax(shape) >= @ymin AND soymin(shape) <= @ymax";
                        command.Parameters.AddWithValue("xmin", extent.MinX);
                        command.Parameters.AddWithValue("xmax", extent.MaxX);
                        command.Parameters.AddWithValue("ymin", extent.MinY);
                        command.Parameters.AddWithValue("ymax", extent.MaxY);
                    }
                    command.CommandText += " ORDER BY rowid";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long spId = Convert.ToInt64(reader["sp_id"]);
                            DataRow attribute;
                            if (!attributes.TryGetValue(spId, out attribute) && !string.IsNullOrEmpty(filterExpression))
                            {
                                continue;
                            }
                            DataRow dataRow = dataTable.NewRow();
                            if (attribute != null)
                            {
                                foreach (DataColumn column in attribute.Table.Columns)
                                {
                                    if (dataTable.Columns.Contains(column.ColumnName)) dataRow[column.ColumnName] = attribute[column];
                                }
                            }
                            else if (dataTable.Columns.Contains("sp_id"))
                            {
                                dataRow["sp_id"] = spId;
                            }
                            IGeometry geometry = GeometryHelper.JsonStrToGeometry(reader["shape"].ToString());
                            features.Add(new Feature(geometry) { DataRow = dataRow });
                        }
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
            return features;
        }

        /// <summary>
        /// Stores the feature under the next sp_id: its geometry as JSON and the values of its
        /// row for the attribute table's columns.
        /// </summary>
        public void AddFeature(IFeature feature)
        {
            OpenConnection();
            try
            {
                int spId = GeometryTable.GetMax("sp_id") + 1;
                using (SQLiteCommand command = Connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO geometry(sp_id, shape) VALUES(@sp_id, @shape)";
                    command.Parameters.AddWithValue("sp_id", spId);
                    command.Parameters.AddWithValue("shape", GeometryHelper.GeometryToJsonStr(feature.Geometry));
                    command.ExecuteNonQuery();
                }
                DataTable table = new DataTable();
                table.Columns.AddRange(AttributeTable.GetColumns());
                DataRow row = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    if (feature.DataRow != null && feature.DataRow.Table.Columns.Contains(column.ColumnName)) row[column] = feature.DataRow[column.ColumnName];
                }
                row["sp_id"] = spId;
                AttributeTable.AddRow(row);
                if (feature.DataRow != null && feature.DataRow.Table.Columns.Contains("sp_id"))
                {
                    feature.DataRow["sp_id"] = spId;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Removes the feature at this position in the store, its geometry and attribute rows.
        /// </summary>
        public void RemoveAt(int index)
        {
            OpenConnection();
            try
            {
                int spId = GetSpId(index);
                GeometryTable.RemoveAt(spId);
                AttributeTable.RemoveAt(spId);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Replaces the geometry of the feature at this position in the store.
        /// </summary>
        public void EditGeometry(int index, IGeometry geometry)
        {
            OpenConnection();
            try
            {
                int spId = GetSpId(index);
                GeometryTable.Edit(spId, new Dictionary<string, object>() { { "shape", GeometryHelper.GeometryToJsonStr(geometry) } });
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// sp_id of the feature at a position in store order; -1 (no row) for a position outside it.
        /// </summary>
        private int GetSpId(int index)
        {
            if (index < 0) return -1;
            using (SQLiteCommand command = Connection.CreateCommand())
            {
                command.CommandText = "SELECT sp_id FROM geometry ORDER BY rowid LIMIT @index,1";
                command.Parameters.AddWithValue("index", index);
                object value = command.ExecuteScalar();
                return value == null ? -1 : Convert.ToInt32(value);
            }
        }
    }
}
