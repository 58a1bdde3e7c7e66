// Stand-in for DotSpatial.Symbology.SymbologyMenuItem (DotSpatial is not served): an entry of a
// legend item's context menu: its text, image, click handler and sub-entries.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DotSpatial.Symbology
{
    public class SymbologyMenuItem
    {
        public SymbologyMenuItem(string name)
        {
            Name = name;
        }

        public SymbologyMenuItem(string name, EventHandler clickHandler)
            : this(name)
        {
            ClickHandler = clickHandler;
        }

        public SymbologyMenuItem(string name, Image image, EventHandler clickHandler)
            : this(name, clickHandler)
        {
            Image = image;
        }

        public string Name { get; set; }
        public Image Image { get; set; }
        public EventHandler ClickHandler { get; set; }
        public List<SymbologyMenuItem> MenuItems { get; } = new List<SymbologyMenuItem>();
    }
}
