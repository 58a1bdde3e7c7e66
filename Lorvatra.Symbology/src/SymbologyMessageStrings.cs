namespace Lorvatra.Symbology
{
  /// <summary>
  /// Texts of the layer context menu.
  /// </summary>
  internal static class SymbologyMessageStrings
  {
    internal const string RemoveLayer = "移除图层";
    internal const string ZoomToLayer = "缩放至图层";
    internal const string Transparency = "透明度";
    internal const string Data = "数据";
    internal const string ExportData = "导出数据";
  }
}
