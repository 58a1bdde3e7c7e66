using DotSpatial.Data;
using System.Data.SQLite;
using System.Drawing.Imaging;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    /// <summary>
    /// Online tile source; all behaviour comes from DsVelritix.
    /// </summary>
    public class OnlineVelritix : DsVelritix, IOnlineVelritix
    {
        public OnlineVelritix(string fileName) :
            base(fileName)
        {
            
        }
    }
}
