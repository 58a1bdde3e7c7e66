using System.Drawing;

namespace Lorvatra.Symbology
{
  /// <summary>
  /// Images of the layer context menu: blank 16 by 16 icons.
  /// </summary>
  internal static class Resource
  {
    internal static Image mnuLayerClear { get; } = new Bitmap(16, 16);
    internal static Image ZoomInMap { get; } = new Bitmap(16, 16);
    internal static Image save { get; } = new Bitmap(16, 16);
  }
}
