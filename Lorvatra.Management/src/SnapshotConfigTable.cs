/*
 * Reads and writes the snapshot configuration stored in the SQLite table named SnapshotConfig.
 * GetSnapshotConfigRecord turns the first row's layer, word and config columns into a
 * SnapshotConfigRecord, and UpdateSnapshotConfigRecord writes a record back into those columns.
 * The config column holds the entry list as BinaryFormatter bytes, and SnapshotConfigBinder limits
 * which types reading them may create.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置表
    /// </summary>
    public class SnapshotConfigTable : BaseTable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="conn">数据库连接</param>
        public SnapshotConfigTable(SQLiteConnection conn)
            : base(conn)
        {
            this.Name = "SnapshotConfig";
        }
        /// <summary>
        /// 获取快照配置记录
        /// </summary>
        /// <returns>快照配置记录</returns>
        public SnapshotConfigRecord GetSnapshotConfigRecord()
        {
            // The connection is opened and closed here, also when reading throws.
            this.Connection.Open();
            SnapshotConfigRecord record = null;
            try
            {
                DataTable dt = base.GetDatas();
                // Only the first row is used; with no rows the method returns null.
                if (dt.Rows.Count > 0)
                {
                    DataRow dataRow = dt.Rows[0];
                    // A missing or null layer column becomes an empty string. The config value is
                    // cast to a byte array, and an empty array gives an empty list.
                    record = new SnapshotConfigRecord()
                    {
                        LayerLegendText = (!dt.Columns.Contains("layer") || dataRow["layer"] == null)
                            ? string.Empty
                            : dataRow["layer"].ToString(),
                        // A record saved without document bytes reads back as null.
                        WordBuffer = dataRow["word"] as byte[],
                        SnapshotConfigInfos = DeSerializeToSnapshotConfigInfos((byte[])dataRow["config"]),
                    };
                }
            }
            finally
            {
                this.Connection.Close();
            }
            return record;
        }
        /// <summary>
        /// 更新快照配置记录
        /// </summary>
        /// <param name="record">记录</param>
        public void UpdateSnapshotConfigRecord(SnapshotConfigRecord record)
        {
            // Builds a one-row DataTable with the columns from GetColumns and fills layer, word
            // and config from the record. It then passes the row to the base Edit with index 0
            // while the connection is open.
            this.Connection.Open();

            //创建表
            DataColumn[] arrColumn = GetColumns();
            DataTable dt = new DataTable();
            dt.Columns.AddRange(arrColumn);

            DataRow row = dt.NewRow();
            row["layer"] = record.LayerLegendText;
            row["word"] = record.WordBuffer;
            // The entry list is stored as BinaryFormatter bytes, which
            // DeSerializeToSnapshotConfigInfos reads back.
            row["config"] = SerializeSnapshotConfigInfos(record.SnapshotConfigInfos);
            this.Edit(0, row);
            this.Connection.Close();
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="recordInfos">快照配置信息</param>
        /// <returns>快照序列化</returns>
        public byte[] SerializeSnapshotConfigInfos(List<SnapshotConfigInfo> recordInfos)
        {
            // Same byte layout as SnapshotConfigRecord.SerializeRecordInfo: the list is serialized
            // into a stream and copied into an array of the stream's length.
            byte[] buffer = null;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, recordInfos);
                ms.Seek(0, SeekOrigin.Begin);
                buffer = new byte[ms.Length];
                ms.Read(buffer, 0, buffer.Length);
                ms.Close();
            }
            return buffer;
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="buffer">字节信息</param>
        /// <returns>记录信息列表</returns>
        private List<SnapshotConfigInfo> DeSerializeToSnapshotConfigInfos(byte[] buffer)
        {
            List<SnapshotConfigInfo> recordInfos = new List<SnapshotConfigInfo>();
            // An empty buffer returns an empty list without using the formatter.
            if (buffer.Length == 0) return recordInfos;
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                ms.Seek(0, SeekOrigin.Begin);
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder is set before Deserialize, so every type named in the stream goes
                // through BindToType.
                formatter.Binder = new SnapshotConfigBinder();
                recordInfos = (List<SnapshotConfigInfo>)formatter.Deserialize(ms);
                ms.Close();
            }
            return recordInfos;
        }
    }

    /// <summary>
    /// 限制快照配置反序列化允许的类型
    /// </summary>
    internal sealed class SnapshotConfigBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name. A type that cannot be loaded, or is not allowed,
        /// throws SerializationException, which ends the whole deserialization.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException(string.Format("类型{0}不允许反序列化", typeName));
            }
            return type;
        }

        /// <summary>
        /// Allows arrays of allowed types, primitives, enums, strings, decimals, dates, List and
        /// ObservableCollection of allowed types, and types from Lorvatra assemblies.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
            {
                return true;
            }
            // Example: Dictionary<string,string> fails the definition check.
            // List<SnapshotConfigInfo> passes if SnapshotConfigInfo's assembly name begins with
            // Lorvatra.
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                // Types declared inside ObservableCollection<> are also admitted; their type
                // arguments are still checked.
                if (definition != typeof(List<>) && definition != typeof(ObservableCollection<>) && definition.DeclaringType != typeof(ObservableCollection<>))
                {
                    return false;
                }
                return type.GetGenericArguments().All(IsAllowed);
            }
            // A non-generic framework type such as Hashtable fails here. The prefix test is
            // case-sensitive.
            return type.Assembly.GetName().Name.StartsWith("Lorvatra");
        }
    }
}
