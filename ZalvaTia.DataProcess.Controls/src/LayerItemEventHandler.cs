/*
 * Declares the callback signature for layer-item events, taking sender and arguments.
 */
namespace ZalvaTia.DataProcess.Controls;
public delegate void LayerItemEventHandler(object sender, LayerItemEventArgs args);
