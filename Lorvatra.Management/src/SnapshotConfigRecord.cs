/*
 * Holds a snapshot configuration: the layer's legend text, the Word template bytes and the list of
 * cell config entries. The static helpers turn that list into BinaryFormatter bytes and back.
 * Reading goes through SnapshotConfigBinder, so it creates only the types that binder permits.
 * Clone deep-copies the whole record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置记录
    /// </summary>
    [Serializable]
    public class SnapshotConfigRecord : Record
    {

        private string _layerLegendText;
        private byte[] _wordBuffer;
        private List<SnapshotConfigInfo> _snapshotConfigInfos;
        /// <summary>
        /// 图层图例
        /// </summary>
        public string LayerLegendText
        {
            get { return this._layerLegendText; }
            set
            {
                this._layerLegendText = value;
                OnPropertyChanged("LayerLegendText");
            }
        }
        /// <summary>
        /// Word字节信息
        /// </summary>
        public byte[] WordBuffer
        {
            get { return this._wordBuffer; }
            set
            {
                this._wordBuffer = value;
                OnPropertyChanged("WordBuffer");
            }
        }
        /// <summary>
        /// 快照配置信息
        /// </summary>
        public List<SnapshotConfigInfo> SnapshotConfigInfos
        {
            get { return this._snapshotConfigInfos; }
            set
            {
                this._snapshotConfigInfos = value;
                OnPropertyChanged("SnapshotConfigInfos");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public SnapshotConfigRecord()
        {
            // A new record starts with an empty legend text and an empty list; WordBuffer stays
            // null until it is set.
            this.LayerLegendText = string.Empty;
            this.SnapshotConfigInfos = new List<SnapshotConfigInfo>();
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="recordInfos">记录信息列表</param>
        /// <returns>字节信息</returns>
        public static byte[] SerializeRecordInfo(List<SnapshotConfigInfo> recordInfos)
        {
            // Serializes the list into a memory stream, then copies the whole stream into an array
            // of exactly its length.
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
        public static List<SnapshotConfigInfo> DeSerializeToRecordInfo(byte[] buffer)
        {
            // The starting empty list is replaced by the deserialized one. A type the binder
            // refuses makes Deserialize throw, so no list is returned.
            List<SnapshotConfigInfo> recordInfos = new List<SnapshotConfigInfo>();
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SnapshotConfigBinder();
                recordInfos = (List<SnapshotConfigInfo>)formatter.Deserialize(ms);
                ms.Close();
            }
            return recordInfos;
        }
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns>快照配置记录</returns>
        public SnapshotConfigRecord Clone()
        {
            // The round trip uses no binder. It copies the template bytes and every config entry,
            // so changes to the clone do not affect this record.
            SnapshotConfigRecord record = null;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, this);
                ms.Seek(0, SeekOrigin.Begin);
                record = (SnapshotConfigRecord)formatter.Deserialize(ms);
                ms.Close();
            }
            return record;
        }
    }
}
