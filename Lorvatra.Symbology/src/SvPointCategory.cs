/*
 * Point category whose constructor clears the inherited context menu items.
 */
using DotSpatial.Symbology;

namespace Lorvatra.Symbology
{
  public class SvPointCategory : PointCategory
  {
    public SvPointCategory()
    {
      ContextMenuItems.Clear();
    }
  }
}
