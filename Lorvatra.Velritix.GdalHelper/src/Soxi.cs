/*
 * Registers soxi(a, b) as a SQLite scalar function returning the intersection of two JSON shapes
 * as JSON text. The empty string comes back when an argument is null or empty, the shapes do not
 * intersect, the filtered intersection is empty, or any step throws. For a polygonal first shape,
 * only polygonal overlap of at least 0.001 square units is kept, so shapes that merely touch give
 * no result.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace Lorvatra.Velritix.GdalHelper
{
    [SQLiteFunction(Name = "soxi", Arguments = 2, FuncType = FunctionType.Scalar)]  
    public class Soxi : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            string retval = string.Empty;
            if ((args[0] == null || string.IsNullOrEmpty(args[0].ToString()))
                || (args[1] == null || string.IsNullOrEmpty(args[1].ToString())))
            {
                retval = string.Empty;
            }
            else
            {

                try
                {
                    OSGeo.OGR.Geometry geometrySrc = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                    OSGeo.OGR.Geometry geometryDest = GeometryHelper.JsonStrToGeometry(args[1].ToString());
                    // An unrecognised shape parses to null and makes this call throw, which the
                    // catch turns into the empty string.
                    if (geometrySrc.Intersect(geometryDest))
                    {

                        OSGeo.OGR.Geometry geometry_intersection = geometrySrc.Intersection(geometryDest);
                        OSGeo.OGR.wkbGeometryType wkbGeometryTypeSrc = geometrySrc.GetGeometryType();
                        OSGeo.OGR.wkbGeometryType wkbGeometryTypeDest = geometryDest.GetGeometryType();
                        OSGeo.OGR.wkbGeometryType wkbGeometryTypeIntersection = geometry_intersection.GetGeometryType();

                        #region Bug Is set to Empty
                        // Filtering applies only when the first shape is polygonal; for a point or
                        // line first shape the raw intersection passes through.
                        switch (wkbGeometryTypeSrc)
                        {

                            case OSGeo.OGR.wkbGeometryType.wkbPolygon:
                            case OSGeo.OGR.wkbGeometryType.wkbMultiPolygon:
                                switch (wkbGeometryTypeIntersection)
                                {
                                    case OSGeo.OGR.wkbGeometryType.wkbPolygon:
                                    case OSGeo.OGR.wkbGeometryType.wkbMultiPolygon:
                                        // Areas under 0.001, in squared coordinate units, count as
                                        // no overlap.
                                        if (geometry_intersection.Area() < 0.001)
                                        {
                                            geometry_intersection = null;
                                        }
                                        break;
                                    // A collection arises when overlap and contact mix, such as
                                    // two squares that overlap in one place and touch along an
                                    // edge elsewhere. Its non-polygonal members are dropped and
                                    // its polygons unioned; with none, geometry_p stays null and
                                    // the result is the empty string.
                                    case OSGeo.OGR.wkbGeometryType.wkbGeometryCollection:
                                        if (geometry_intersection.Area() < 0.001)
                                        {
                                            geometry_intersection = null;
                                        }
                                        else
                                        {
                                            OSGeo.OGR.Geometry geometry_p = null;
                                            int gcount = geometry_intersection.GetGeometryCount();
                                            for (int i = 0; i < gcount; i++)
                                            {
                                                OSGeo.OGR.Geometry geometryRef = geometry_intersection.GetGeometryRef(i);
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
                                            geometry_intersection = geometry_p;
                                        }
                                        break;
                                    default:
                                        // A point or line alone, as from two squares sharing only
                                        // an edge, means no common area, so the result is the
                                        // empty string.
                                        geometry_intersection = null;
                                        break;
                                }
                                break;
                            default:
                                break;
                        }
                        #endregion

                        if (geometry_intersection == null || geometry_intersection.IsEmpty())
                        {
                            retval = string.Empty;
                        }
                        else
                        {
                            // Only the four types GeometryToJsonStr handles are written; any other
                            // type gives the empty string.
                            retval = GeometryHelper.GeometryToJsonStr(geometry_intersection);
                        }
                    }
                }
                catch (Exception)
                {
 
                }
            }

            return retval;
        }
    }
}
