/*
 * Reads the name/value rows of the metadata table into a new MetadataInfo. GetCount(null) and
 * GetDatas(0, count) fetch the rows, and a switch maps each row's name to the matching text
 * property. The result therefore depends on which names the table holds and not on row order,
 * except when a name repeats. Names missing from the table leave their property null, and names
 * outside the switch are dropped.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Lorvatra.Velritix
{
    public class MetadataTable : BaseTable
    {
        public MetadataTable(SQLiteConnection connection) : base(connection)
        {
            this.Name = "metadata";
        }

        public MetadataInfo GetMetadataInfo()
        {
            // A new object on each call. Setting its properties raises change notifications before
            // any caller can have subscribed to them.
            MetadataInfo info = new MetadataInfo();
            // The row count from GetCount(null) is passed, with a start of 0, to GetDatas to size
            // the single read that follows.
            int count = this.GetCount(null);
            // The DataTable is disposed when the loop ends; only the strings copied into info
            // outlive it.
            using (DataTable dt = this.GetDatas(0, count))
            {
                foreach (DataRow item in dt.Rows)
                {
                    // Names are matched exactly and case-sensitively, so Name or XMIN falls to
                    // default. If a name appears in two rows, the later row's value overwrites the
                    // earlier one. A NULL name turns into an empty string and also falls to
                    // default.
                    switch (item["name"].ToString())
                    {
                        case "attribution":
                            // A SQL NULL arrives as DBNull.Value rather than null, and its
                            // ToString() is empty, so a NULL value is stored as an empty string
                            // either way. Only a missing row leaves the property null.
                            info.Attribution = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "centralmeridian":
                            info.Centralmeridian = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "description":
                            info.Description = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "dpi":
                            info.Dpi = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // Read back by IsEditable, which accepts only the exact text 1.
                        case "editable":
                            info.Editable = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "falseeasting":
                            info.Falseeasting = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "falsenorthing":
                            info.Falsenorthing = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // A JSON array of field objects, parsed later by AnalysisFields.
                        case "fields":
                            info.Fields = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "format":
                            info.Format = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // Read back by IsAnalysis, which, like IsEditable, accepts only the exact
                        // text 1.
                        case "isanalysis":
                            info.Isanalysis = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "latitudeoforigin":
                            info.Latitudeoforigin = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // A JSON array of level triples, parsed later by GetResolutionInfos.
                        case "lods":
                            info.Lods = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "maxlevel":
                            info.Maxlevel = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "maxscale":
                            info.Maxscale = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "minlevel":
                            info.Minlevel = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "minscale":
                            info.Minscale = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "name":
                            info.Name = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "originx":
                            info.Originx = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "originy":
                            info.Originy = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "projectname":
                            info.Projectname = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "projecttype":
                            info.Projecttype = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "renderer":
                            info.Renderer = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "rendererfield":
                            info.Rendererfield = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "service":
                            info.Service = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "shapetype":
                            info.Shapetype = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "ta":
                            info.Ta = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "tb":
                            info.Tb = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "tf":
                            info.Tf = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "tilesize":
                            info.Tilesize = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // type must name a VelritixType member exactly, because the VelritixType
                        // view parses it with Enum.Parse. BaseVelritix_bak.GetVelritixType depends
                        // on this row.
                        case "type":
                            info.Type = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // Without a units row, Units stays null and the UnitsType view then throws
                        // on ToLower.
                        case "units":
                            info.Units = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "url":
                            info.Url = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "version":
                            info.Version = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "wkid":
                            info.Wkid = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "wkt":
                            info.Wkt = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // The extent keys feed XMin, XMax, YMin and YMax, with the same parsing
                        // rules as the origin.
                        case "xmax":
                            info.Xmax = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "xmin":
                            info.Xmin = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "ymax":
                            info.Ymax = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "ymin":
                            info.Ymin = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "zmax":
                            info.Zmax = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "zmin":
                            info.Zmin = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // labelfield and labelrenderer come after the other cases; the order of
                        // cases has no effect on which one matches.
                        case "labelfield":
                            info.Labelfield = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        case "labelrenderer":
                            info.Labelrenderer = item["value"] == null ? string.Empty : item["value"].ToString();
                            break;
                        // Any other name is ignored without error.
                        default:
                            break;
                    }
                }
            }
            return info;
        }
    }
}
