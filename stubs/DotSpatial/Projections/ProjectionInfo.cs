// Stand-in for DotSpatial.Projections.ProjectionInfo (DotSpatial is not served): keeps the ESRI WKT
// it was made from and reads its name and kind.
using System.Text.RegularExpressions;

namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        private string _esriString;

        public string Name { get; set; }

        public bool IsLatLon { get; set; }

        public static ProjectionInfo FromEsriString(string esriString)
        {
            var info = new ProjectionInfo();
            info.ParseEsriString(esriString);
            return info;
        }

        public void ParseEsriString(string esriString)
        {
            _esriString = esriString ?? string.Empty;
            var text = _esriString.Trim();
            IsLatLon = text.StartsWith("GEOGCS");
            var match = Regex.Match(text, "^(PROJCS|GEOGCS)\\[\"([^\"]*)\"");
            Name = match.Success ? match.Groups[2].Value : null;
        }

        public string ToEsriString()
        {
            return _esriString;
        }
    }
}
