/*
 * Describes an object exposing a WPF bitmap preview, its pixel width and height, and
 * property-change notification.
 */
using System.Windows.Media.Imaging;

namespace ZalvaTia.DataProcess.Controls;
public interface IPreview : System.ComponentModel.INotifyPropertyChanged
{
     int PreviewWidth { get; set; }

     int PreviewHeight { get; set; }

     BitmapImage Preview { get; set; }

     void UpdatePreview();
}
