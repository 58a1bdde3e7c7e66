/*
 * Declares a layer-item change callback signature and four layer states.
 */
namespace ZalvaTia.DataProcess.Controls;
public delegate void LayerItemChangedEventHandler(object sender, LayerItemChangedEventArgs args);

public enum LayerStateType
{
    Free = 0,

    Loading = 1,

    Error = 2,

    Working = 3
}
