/*
 * Defines two event-argument types for layer items: one carries a single item, and the other
 * carries an old item and a new item for change notifications. Both types set their values only in
 * the constructor and expose them read-only.
 */
using System;

namespace ZalvaTia.DataProcess.Controls
{
    public class LayerItemEventArgs : EventArgs
    {
        public LayerItem LayerItem
        {
            get; private set;
        }

        public LayerItemEventArgs(LayerItem layerItem)
        {
            LayerItem = layerItem;
        }
    }
    public class LayerItemChangedEventArgs : EventArgs
    {
        public LayerItem OldLayerItem
        {
            get; private set;
        }

        public LayerItem NewLayerItem
        {
            get; private set;
        }
        public LayerItemChangedEventArgs(LayerItem oldLayerItem, LayerItem newLayerItem)
        {
            OldLayerItem = oldLayerItem;
            NewLayerItem = newLayerItem;
        }
    }
}
