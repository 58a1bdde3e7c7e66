/*
 * Registers sogu(json) as a SQLite aggregate returning the union of every row's shape as JSON
 * text. Each Step parses its row, merges it into the running union held in contextData and writes
 * the result back as JSON. Exceptions are swallowed, so a failing row is simply left out.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "sogu", Arguments = 1, FuncType = FunctionType.Aggregate)]
    public class Sogu : SQLiteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
            {
                return;
            }
            try
            {
                OSGeo.OGR.Geometry geometry = GeometryHelper.JsonStrToGeometry(args[0].ToString());

                // Rows that are null, empty, unparseable, unrecognised or empty shapes leave the
                // running union as it is.
                if (geometry == null || geometry.IsEmpty())
                    return;

                // The running union is read back from this use's own context data, so two uses in
                // one query keep apart and a row that fails leaves the rows before it in place.
                OSGeo.OGR.Geometry preGeometry = contextData == null ? null : GeometryHelper.JsonStrToGeometry(contextData.ToString());

                if (preGeometry == null || preGeometry.IsEmpty())
                {
                    preGeometry = geometry;
                    // The first shape is stored as the row's own value, not re-serialized.
                    contextData = args[0];
                }
                else
                {
                    preGeometry = geometry.Union(preGeometry);
                    OSGeo.OGR.wkbGeometryType wkbGeometryType = geometry.GetGeometryType();
                    OSGeo.OGR.wkbGeometryType preWkbGeometryType = preGeometry.GetGeometryType();
                    #region AddGeometry To OSGeo.OGR.wkbGeometryType.wkbMultiPolygon Bug
                    // When the current row is polygonal and the union comes back as a geometry
                    // collection, only the collection's polygon parts are kept, unioned together,
                    // and its points and lines are dropped. For a square row unioned with an
                    // earlier line that runs outside it, the collection holds the square and the
                    // outside piece of the line, and only the square is kept. With no polygon
                    // part, geometry_p stays null, the write below throws and the row is skipped.
                    switch (wkbGeometryType)
                    {
                        case OSGeo.OGR.wkbGeometryType.wkbPolygon:
                        case OSGeo.OGR.wkbGeometryType.wkbMultiPolygon:
                            switch (preWkbGeometryType)
                            {
                                case OSGeo.OGR.wkbGeometryType.wkbGeometryCollection:
                                    OSGeo.OGR.Geometry geometry_p = null;
                                    int gcount = preGeometry.GetGeometryCount();
                                    for (int i = 0; i < gcount; i++)
                                    {
                                        OSGeo.OGR.Geometry geometryRef = preGeometry.GetGeometryRef(i);
                                        switch (geometryRef.GetGeometryType())
                                        {
                                            case OSGeo.OGR.wkbGeometryType.wkbPolygon:
                                            case OSGeo.OGR.wkbGeometryType.wkbMultiPolygon:
                                                if (geometry_p == null)
                                                {
                                                    geometry_p = geometryRef;
                                                }
                                                else
                                                {
                                                    geometry_p = geometry_p.Union(geometryRef);
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    preGeometry = geometry_p;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    #endregion


                    // Types GeometryToJsonStr does not handle are stored as the empty string.
                    contextData = GeometryHelper.GeometryToJsonStr(preGeometry);
                }
            }
            catch (Exception)
            {
 
            }
        }

        public override object Final(object contextData)
        {
            // Null when no row ever contributed a shape.
            return contextData;
        }
    }
}
