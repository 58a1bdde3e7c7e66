/*
 * Config entry for a scale cell. PictureName is looked up by Name among the record's entries, and
 * that picture's cell and the feature decide the "1:N" text. An empty name gives "1:0".
 */
using System;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置比例尺信息类
    /// </summary>
    [Serializable]
    public class SnapshotConfigScaleInfo : SnapshotConfigInfo
    {
        private string _pictureName;
        /// <summary>
        /// 图片名称
        /// </summary>
        public string PictureName
        {
            get { return this._pictureName; }
            set
            {
                this._pictureName = value;
                OnPropertyChanged("PictureName");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public SnapshotConfigScaleInfo()
        {
            this.SnapshotConfigInfoType = SnapshotConfigInfoType.Scale;
        }
    }
}
