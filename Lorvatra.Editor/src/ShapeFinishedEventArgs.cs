/*
 * Carries the result of a finished edit to ShapeFinished handlers: one EditLayerInfo naming the
 * layer and its edited features, read-only after construction.
 */
using System;

namespace Lorvatra.Editor
{
    public delegate void ShapeFinishedEvent(object sender, ShapeFinishedEventArgs e);

    /// <summary>
    /// 一次要素编辑：图层及其被编辑的要素
    /// </summary>
    public class ShapeFinishedEventArgs : EventArgs
    {
        private EditLayerInfo _editInfo;

        public ShapeFinishedEventArgs(EditLayerInfo editInfo)
        {
            this._editInfo = editInfo;
        }

        public EditLayerInfo EditInfo { get { return this._editInfo; } }
    }
}
