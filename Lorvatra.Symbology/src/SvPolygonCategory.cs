/*
 * A polygon category that starts with no context menu items, clearing those the base category
 * adds.
 */
using DotSpatial.Symbology;

namespace Lorvatra.Symbology
{
  public class SvPolygonCategory : PolygonCategory
  {
    public SvPolygonCategory()
    {
      ContextMenuItems.Clear();
    }
  }
}
