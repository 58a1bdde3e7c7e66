/*
 * Base configuration for one output cell of the Word template: a name, the output kind, and the
 * table, row and cell indexes that ReplaceCell uses to find the cell. Each setter stores its value
 * and raises a change notification carrying the property name. Subclasses set the kind in their
 * constructors and add their own data.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置信息
    /// </summary>
    [Serializable]
    public abstract class SnapshotConfigInfo : NotifyClass
    {
        private string _name;
        private SnapshotConfigInfoType _snapshotConfigInfoType;
        /// <summary>
        /// Used as zero-based indexes into the document's Tables, then that table's Rows, then that
        /// row's Cells.
        /// </summary>
        private int _tableIndex;
        private int _rowIndex;
        private int _cellIndex;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 快照配置输出信息类型
        /// </summary>
        public SnapshotConfigInfoType SnapshotConfigInfoType
        {
            get { return this._snapshotConfigInfoType; }
            set
            {
                this._snapshotConfigInfoType = value;
                OnPropertyChanged("SnapshotConfigInfoType");
            }
        }
        /// <summary>
        /// 表序列
        /// </summary>
        public int TableIndex
        {
            get { return this._tableIndex; }
            set
            {
                this._tableIndex = value;
                OnPropertyChanged("TableIndex");
            }
        }
        /// <summary>
        /// 行序列
        /// </summary>
        public int RowIndex
        {
            get { return this._rowIndex; }
            set
            {
                this._rowIndex = value;
                OnPropertyChanged("RowIndex");
            }
        }
        /// <summary>
        /// 列序列
        /// </summary>
        public int CellIndex
        {
            get { return this._cellIndex; }
            set
            {
                this._cellIndex = value;
                OnPropertyChanged("CellIndex");
            }
        }
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns>快照数据库信息</returns>
        public SnapshotConfigInfo Clone()
        {
            // Makes a deep copy by a binary serialization round trip. The copy keeps the runtime
            // subclass and its data, such as a picture entry's layer list, but shares no objects
            // with the original. Everything the instance holds must be serializable.
            SnapshotConfigInfo info = null;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, this);
                ms.Seek(0, SeekOrigin.Begin);
                info = (SnapshotConfigInfo)formatter.Deserialize(ms);
                ms.Close();
            }
            return info;
        }
    }
}
