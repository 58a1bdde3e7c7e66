/*
 * Config entry for a picture cell. When the map is printed into the cell, a layer is visible only
 * if its legend text is in Layers. The constructor marks the entry as Picture and starts with an
 * empty list.
 */
using System;
using System.Collections.ObjectModel;

namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置图片信息
    /// </summary>
    [Serializable]
    public class SnapshotConfigImageInfo : SnapshotConfigInfo
    {
        private ObservableCollection<string> _layers;

        public ObservableCollection<string> Layers
        {
            get { return this._layers; }
            set
            {
                this._layers = value;
                OnPropertyChanged("Layers");
            }
        }
        public SnapshotConfigImageInfo()
        {
            this.SnapshotConfigInfoType = SnapshotConfigInfoType.Picture;
            this.Layers = new ObservableCollection<string>();
        }
    }
}
