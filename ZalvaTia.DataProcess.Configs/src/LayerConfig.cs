/*
 * Base layer configuration shared by image and feature configs; each setting raises
 * PropertyChanged when assigned, for data binding. SaveAs writes every public instance property of
 * the runtime type, except those marked ShallowCopy, as a name/text row in a SQLite table. Open
 * reads the rows back into matching writable properties, converting the text to each property's
 * type. Projection stays out of the file and comes from GetProjection, which reads the .prj beside
 * a layer.
 */
using DotSpatial.Serialization;
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 图层基础配置
    /// </summary>
    [Serializable]
    public abstract class LayerConfig : ILayerConfig, INotifyPropertyChanged
    {
        private double _increment;
        private string _layerPath = string.Empty;
        private string _configPath = string.Empty;
        private string _outPath = string.Empty;
        private int _maxLevel;
        private int _minLevel;
        private bool _useFastMode;
        private ProjectionClass _projection;

        /// <summary>
        /// 增量
        /// </summary>
        public double increment { get => _increment; set { _increment = value; OnPropertyChanged(nameof(increment)); } }
        /// <summary>
        /// 图层路径
        /// </summary>
        public string LayerPath { get => _layerPath; set { _layerPath = value; OnPropertyChanged(nameof(LayerPath)); } }
        /// <summary>
        /// 配置文件路径
        /// </summary>
        public string ConfigPath { get => _configPath; set { _configPath = value; OnPropertyChanged(nameof(ConfigPath)); } }
        /// <summary>
        /// 输出路径
        /// </summary>
        public string OutPath { get => _outPath; set { _outPath = value; OnPropertyChanged(nameof(OutPath)); } }
        /// <summary>
        /// 最大层级
        /// </summary>
        public int MaxLevel { get => _maxLevel; set { _maxLevel = value; OnPropertyChanged(nameof(MaxLevel)); } }
        /// <summary>
        /// 最小层级
        /// </summary>
        public int MinLevel { get => _minLevel; set { _minLevel = value; OnPropertyChanged(nameof(MinLevel)); } }
        /// <summary>
        /// 快速模式
        /// </summary>
        public bool UseFastMode { get => _useFastMode; set { _useFastMode = value; OnPropertyChanged(nameof(UseFastMode)); } }
        /// <summary>
        /// 投影（由 GetProjection 得到，不写入配置文件）
        /// </summary>
        [ShallowCopy]
        public ProjectionClass Projection { get => _projection; set { _projection = value; OnPropertyChanged(nameof(Projection)); } }

        /// <summary>
        /// 字段配置的 JSON 序列化器
        /// </summary>
        protected JavaScriptSerializer JavaScriptSerializer { get; } = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 复制当前配置（浅复制）
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies field values, so the clone shares Projection and any other
            // reference-typed values; it also copies the PropertyChanged delegate, so handlers
            // attached to the original also hear the clone's changes.
            return MemberwiseClone();
        }

        /// <summary>
        /// 获取投影信息：图层旁的 .prj 文件
        /// </summary>
        public virtual ProjectionClass GetProjection(string layerPath)
        {
            // For example, a layer path ending in roads.shp looks for roads.prj in the same
            // folder; null is returned unless both files exist.
            var prjPath = Path.ChangeExtension(layerPath, ".prj");
            return File.Exists(layerPath) && File.Exists(prjPath) ? ProjectionClass.GetProjectionFromWkt(File.ReadAllText(prjPath)) : null;
        }

        /// <summary>
        /// 保存为 SQLite 文件：config(name, value)，每个属性一行
        /// </summary>
        public virtual void SaveAs(string destFileName)
        {
            // Deleting first means CREATE TABLE always runs on an empty file; File.Delete does
            // nothing when the file is absent.
            File.Delete(destFileName);
            using (var conn = new SQLiteConnection("Data Source=" + destFileName))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE config(name TEXT NOT NULL,value TEXT,PRIMARY KEY (name));", conn).ExecuteNonQuery();
                // GetType() yields the runtime type, so properties declared by subclasses are
                // saved too; the primary key on name keeps one row per property.
                foreach (var propertyInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.GetCustomAttributes(typeof(ShallowCopy), true).Length == 0))
                {
                    var insert = new SQLiteCommand("INSERT INTO config VALUES(@name,@value);", conn);
                    insert.Parameters.AddWithValue("name", propertyInfo.Name);
                    // Values are stored as their ToString text; a null value becomes a NULL row,
                    // which Open skips.
                    insert.Parameters.AddWithValue("value", propertyInfo.GetValue(this, null)?.ToString());
                    insert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 打开：把保存的值读入当前对象
        /// </summary>
        public virtual void Open(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // A missing file leaves every current value as it is.
                return;
            }
            using (var conn = new SQLiteConnection("Data Source=" + fileName))
            {
                conn.Open();
                var reader = new SQLiteCommand("SELECT name,value FROM config;", conn).ExecuteReader();
                while (reader.Read())
                {
                    // Rows whose name matches no public property are ignored, as are read-only
                    // properties.
                    var propertyInfo = GetType().GetProperty(reader.GetString(0), BindingFlags.Instance | BindingFlags.Public);
                    if (propertyInfo != null && propertyInfo.CanWrite && !reader.IsDBNull(1))
                    {
                        // Convert.ChangeType parses the stored text into the property type, e.g.
                        // "12" into int 12 for MaxLevel or "True" into bool true; it throws for a
                        // target type it cannot convert to from a string.
                        propertyInfo.SetValue(this, Convert.ChangeType(reader.GetString(1), propertyInfo.PropertyType), null);
                    }
                }
                reader.Close();
            }
        }
    }
}
