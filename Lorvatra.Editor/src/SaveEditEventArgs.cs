/*
 * Event data carrying the per-layer edit records to save. The list passed in is stored by
 * reference.
 */
using System;
using System.Collections.Generic;

namespace Lorvatra.Editor
{
    public class SaveEditEventArgs : EventArgs
    {
        private List<EditLayerInfo> _editInfos;

        public SaveEditEventArgs(List<EditLayerInfo> editInfos)
        {
            this._editInfos = editInfos;
        }

        public List<EditLayerInfo> EditInfos{get{return this._editInfos;}}
    }
}
