/*
 * Saves a feature scheme and its editor settings as XML text in a one-row Symbol table of a new
 * SQLite file, and reads them back. The stored feature type is derived from which scheme interface
 * the scheme implements. GetFeatureType and GetSymbology both go through GetString, which opens
 * the file again for each column and reads only the first row.
 */
using System;
using System.Data.SQLite;
using DotSpatial.Symbology;
using System.IO;
using System.Text;
using DotSpatial.Serialization;
using DotSpatial.Data;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 符号化助手
    /// </summary>
    public static class SymbologyHelper
    {
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="symbology"></param>
        /// <param name="fileName"></param>
        public static void SaveSymbology(IFeatureScheme symbology, string fileName)
        {
            // An existing file is replaced rather than appended to.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            
            SQLiteConnection.CreateFile(fileName);
            using (var conn = new SQLiteConnection("Data Source=" + fileName))
            {
                conn.Open();
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE Symbol(FeatureType TEXT NOT NULL,Symbology TEXT,EditorSettings TEXT)";
                    command.ExecuteNonQuery();

                    var sql = new StringBuilder();
                    // A scheme that is not a point, line or polygon scheme is stored as
                    // Unspecified.
                    var featureType = FeatureType.Unspecified;
                    if (symbology is IPointScheme)
                    {
                        featureType = FeatureType.Point;
                    }
                    else if (symbology is ILineScheme)
                    {
                        featureType = FeatureType.Line;
                    }
                    else if (symbology is IPolygonScheme)
                    {
                        featureType = FeatureType.Polygon;
                    }
                    sql.Append("INSERT INTO Symbol VALUES(@featureType,@symbology,@editorSettings);");
                    command.CommandText = sql.ToString();
                    command.Parameters.AddWithValue("featureType", featureType.ToString());

                    // 序列化为XML字符串
                    var xmlSerializer = new XmlSerializer();
                    var symbologyString = xmlSerializer.Serialize(symbology);
                    command.Parameters.AddWithValue("symbology", symbologyString);

                    // Editor settings go into their own column so that GetSymbology can copy them
                    // onto the loaded scheme's settings object.
                    var editorSettingsString = xmlSerializer.Serialize(symbology.EditorSettings);
                    command.Parameters.AddWithValue("editorSettings", editorSettingsString);

                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
        /// <summary>
        /// 获取要素类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static FeatureType GetFeatureType(string fileName)
        {
            var value = GetString(fileName, "FeatureType");

            // Enum.Parse turns the stored name, such as Point, back into the enum. The empty
            // string returned for a table with no rows makes it throw.
            return (FeatureType)Enum.Parse(typeof(FeatureType), value);
        }

        private static string GetString(string fileName, string fieldName)
        {
            string value = string.Empty;
            // A missing file throws FileNotFoundException, while a file whose table has no rows
            // returns an empty string.
            if (File.Exists(fileName))
            {
                using (var conn = new SQLiteConnection("Data Source=" + fileName))
                {
                    conn.Open();
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = "SELECT * FROM Symbol";
                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                value = reader[fieldName].ToString();
                            }
                            reader.Close();
                        }
                    }
                    conn.Close();
                }
            }
            else
            {
                throw new FileNotFoundException();
            }
            return value;
        }
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static IFeatureScheme GetSymbology(string fileName)
        {
            IFeatureScheme featureScheme = null;
            var symbologyStr = GetString(fileName, "Symbology");
            var xml = new XmlDeserializer();
            featureScheme = xml.Deserialize<IFeatureScheme>(symbologyStr);

            var editorSettingsStr = GetString(fileName, "EditorSettings");
            var editorSettings = xml.Deserialize<FeatureEditorSettings>(editorSettingsStr);

            // The saved settings are copied into the object the deserialized scheme already holds
            // rather than assigned in its place.
            if (editorSettings != null)
            {
                featureScheme.EditorSettings.CopyProperties(editorSettings);
            }
            return featureScheme;
        }
    }

}
