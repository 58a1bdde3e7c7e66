/*
 * Config entry for a text cell. Field names the data-row column whose value, as a string, replaces
 * the cell's content; the constructor marks the entry as Text.
 */
using System;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置文本信息
    /// </summary>
    [Serializable]
    public class SnapshotConfigTextInfo : SnapshotConfigInfo
    {
        private string _field;
        /// <summary>
        /// 隶属字段
        /// </summary>
        public string Field
        {
            get { return this._field; }
            set { this._field = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public SnapshotConfigTextInfo()
        {
            this.SnapshotConfigInfoType = SnapshotConfigInfoType.Text;
        }
    }
}
