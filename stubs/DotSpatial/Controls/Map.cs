// Stand-in for DotSpatial.Controls.Map (DotSpatial is not served): a plain map control that holds
// its layers; printing paints the rectangle white and draws no layer.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Data;

namespace DotSpatial.Controls
{
    public partial class Map : UserControl
    {
        public List<IMapLayer> Layers { get; } = new List<IMapLayer>();

        public void Print(Graphics device, Rectangle targetRectangle, Extent targetEnvelope)
        {
            device.FillRectangle(Brushes.White, targetRectangle);
        }
    }
}
