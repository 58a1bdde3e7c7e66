/*
 * Line category whose constructor clears the inherited context menu items.
 */
using DotSpatial.Symbology;

namespace Lorvatra.Symbology
{
  public class SvLineCategory : LineCategory
  {
    public SvLineCategory()
    {
      ContextMenuItems.Clear();
    }
  }
}
