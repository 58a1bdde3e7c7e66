/*
 * Registers the SQL scalar function soxi, which takes two geometries as JSON text and returns
 * their intersection as JSON text. It returns an empty string when an argument is empty, when the
 * shapes do not meet, or when the area rule drops the result. Invoke parses both arguments, tests
 * Intersects, then passes the pair to GetIntersection. GetIntersection splits multi-part and
 * collection arguments until both sides are Point, LineString or Polygon, then intersects those
 * pairs. UnionGeometry joins the collected pieces into one Multi geometry of the first piece's
 * kind.
 */
using Lorvatra.Velritix.DotSpatialHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using NetTopologySuite.Geometries;

namespace Lorvatra.Velritix.DotSpatialHelper
{
    ///<summary>soxi(geom1,geom2):返回geom1和geom2的交集。
    ///--@geom1 json文本格式几何图形。
    ///--@geom2 json文本格式几何图形。
    ///Insert-Select soxi('{"coordinates":[110.110243244561,20.0300231614865],"type":"Point"}','{"coordinates":[110.11020178946,20.0299915747297],"type":"Point"}')</summary >
    [SQLiteFunction(Name = "soxi", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Soxi : SQLiteFunction
    {
        /// <summary>
        /// SQLite calls this once per row, with args[0] and args[1] holding the two SQL arguments.
        /// </summary>
        public override object Invoke(object[] args)
        {
            string result = string.Empty;

            // A null or empty-text argument short-circuits to an empty string without parsing
            // either geometry.
            if (args[0] == null || string.IsNullOrEmpty(args[0].ToString()) || args[1] == null || string.IsNullOrEmpty(args[1].ToString()))
            {
                result = string.Empty;
            }
            else
            {
                try
                {
                    // Both texts are converted through GeometryHelper; a text it cannot convert
                    // raises an exception that reaches the catch below.
                    var igeo1 = GeometryHelper.JsonStrToGeometry(args[0].ToString());
                    var igeo2 = GeometryHelper.JsonStrToGeometry(args[1].ToString());
                    var type1 = igeo1.OgcGeometryType;
                    var type2 = igeo2.OgcGeometryType;

                    // Disjoint inputs skip all further work and keep the empty-string result.
                    if (igeo1.Intersects(igeo2))
                    {
                        var intersection = GetIntersection(igeo1, igeo2);
                        var type3 = intersection.OgcGeometryType;

                        // Only the type of the first argument decides this check. With a Polygon
                        // or MultiPolygon first, results under 0.001 in area (in squared
                        // coordinate units) are dropped. So a polygon met only by a point or line,
                        // whose intersection area is 0, gives an empty string, while a point or
                        // line first keeps even zero-area results.
                        switch (type1)
                        {
                            case OgcGeometryType.Polygon:
                            case OgcGeometryType.MultiPolygon:
                                if (intersection.Area < 0.001)
                                {
                                    intersection = null;
                                }
                                break;
                            default:
                                break;
                        }

                        // An empty geometry, or one nulled by the area rule, is reported as an
                        // empty string rather than serialized.
                        if (intersection == null || intersection.IsEmpty)
                        {
                            result = string.Empty;
                        }
                        else
                        {
                            result = GeometryHelper.GeometryToJsonStr(intersection);
                        }

                    }
                }
                catch (Exception e)
                {
                    // Any failure in parsing, intersecting or serializing is thrown again, so the
                    // SQL statement gets an error instead of a value.
                    throw e;
                }
            }
            return result;
        }

        /// <summary>
        /// Recursively intersects two geometries by reducing both to simple parts. When geo1 is
        /// simple, a simple geo2 is intersected directly and a multi or collection geo2 is split
        /// into its members. When geo1 is multi or a collection, each of its members is intersected
        /// with the whole geo2. Example: MultiPoint {A, B} against a Polygon that contains only A
        /// gives A for the first member and nothing for B, so the list is [A] and A is returned.
        /// Returns null when no pair meets.
        /// </summary>
        private IGeometry GetIntersection(IGeometry geo1, IGeometry geo2)
        {
            List<IGeometry> geos = new List<IGeometry>();
            var lx1 = geo1.OgcGeometryType;
            var lx2 = geo2.OgcGeometryType;

            switch (geo1.OgcGeometryType)
            {
                #region 几何对象与Point/LineString/Polygon求交集
                case OgcGeometryType.Point:
                case OgcGeometryType.LineString:
                case OgcGeometryType.Polygon:
                    switch (geo2.OgcGeometryType)
                    {
                        case OgcGeometryType.Point:
                        case OgcGeometryType.LineString:
                        case OgcGeometryType.Polygon:
                            // Intersects is tested first so that simple pairs that do not meet add
                            // nothing to the list.
                            if (geo1.Intersects(geo2))
                            {
                                var intersection = geo1.Intersection(geo2);
                                if (intersection != null)
                                {
                                    geos.Add(intersection);
                                }
                            }
                            break;
                        case OgcGeometryType.MultiPoint:
                        case OgcGeometryType.MultiLineString:
                        case OgcGeometryType.MultiPolygon:
                            for (int i = 0; i < geo2.NumGeometries; i++)
                            {
                                var part = geo2.GetGeometryN(i);
                                var partIntersection = GetIntersection(geo1, part);
                                if (partIntersection != null)
                                {
                                    geos.Add(partIntersection);
                                }
                            }
                            break;
                        // Collections are split member by member like the Multi types, so nested
                        // collections are reached by deeper recursion.
                        case OgcGeometryType.GeometryCollection:
                            for (int i = 0; i < geo2.NumGeometries; i++)
                            {
                                var part = geo2.GetGeometryN(i);
                                var partIntersection = GetIntersection(geo1, part);
                                if (partIntersection != null)
                                {
                                    geos.Add(partIntersection);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                #endregion

                #region 几何对象与MultiPoint/MultiLineString/MultiPolygon/GeometryCollection求交集
                case OgcGeometryType.MultiPoint:
                case OgcGeometryType.MultiLineString:
                case OgcGeometryType.MultiPolygon:
                case OgcGeometryType.GeometryCollection:
                    switch (geo2.OgcGeometryType)
                    {
                        case OgcGeometryType.Point:
                        case OgcGeometryType.LineString:
                        case OgcGeometryType.Polygon:
                        case OgcGeometryType.MultiPoint:
                        case OgcGeometryType.MultiLineString:
                        case OgcGeometryType.MultiPolygon:
                        case OgcGeometryType.GeometryCollection:
                            // Every geo2 kind lands here, and geo2 is split only once geo1 has
                            // been reduced to a simple part.
                            for (int i = 0; i < geo1.NumGeometries; i++)
                            {
                                var part = geo1.GetGeometryN(i);
                                var partIntersection = GetIntersection(part, geo2);
                                if (partIntersection != null)
                                {
                                    geos.Add(partIntersection);
                                }
                            }
                            break;

                        default:
                            break;
                    }
                    break;
                #endregion

                // Other types leave the list empty, so UnionGeometry returns null.
                default:
                    break;
            }

            //结果合并
            return UnionGeometry(geos);
        }

        /// <summary>
        /// Folds the collected pieces into one geometry without dissolving anything, so overlapping
        /// polygons or repeated points stay as separate members. The first piece sets the result
        /// family: point, line or polygon. Each later piece of the same family is appended by
        /// rebuilding a Multi geometry from the parts so far plus its own parts. An empty list
        /// gives null, and a single piece is returned unchanged.
        /// </summary>
        private IGeometry UnionGeometry(List<IGeometry> geometries)
        {
            IGeometry result = null;

            for (int i = 0; i < geometries.Count; i++)
            {
                if (result == null)
                {
                    result = geometries[i];
                    continue;
                }
                else
                {
                    var geo = geometries[i];
                    // Pieces of another family are not appended. A result whose type matches no
                    // case here, such as a GeometryCollection from Intersection, is kept as it is,
                    // and later pieces are skipped.
                    switch (result.OgcGeometryType)
                    {
                        case OgcGeometryType.Point:
                        case OgcGeometryType.MultiPoint:
                            // Example: result Point A and next piece MultiPoint {B, C} give
                            // lPoints [A, B, C] and a new MultiPoint of three points.
                            var lPoints = new List<IPoint>();
                            for (int j = 0; j < result.NumGeometries; j++)
                            {
                                var part = result.GetGeometryN(j);
                                lPoints.Add(part as IPoint);
                            }
                            switch (geo.OgcGeometryType)
                            {
                                case OgcGeometryType.Point:
                                case OgcGeometryType.MultiPoint:
                                    for (int j = 0; j < geo.NumGeometries; j++)
                                    {
                                        var part = geo.GetGeometryN(j);
                                        lPoints.Add(part as IPoint);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // The result becomes a MultiPoint even when it was a single Point and
                            // the next piece belonged to another family.
                            result = new NetTopologySuite.Geometries.MultiPoint(lPoints.ToArray());
                            break;
                        // Line and polygon pieces follow the same rebuild pattern as points.
                        case OgcGeometryType.LineString:
                        case OgcGeometryType.MultiLineString:
                            var lLines = new List<ILineString>();
                            for (int j = 0; j < result.NumGeometries; j++)
                            {
                                var part = result.GetGeometryN(j);
                                lLines.Add(part as ILineString);
                            }
                            switch (geo.OgcGeometryType)
                            {
                                case OgcGeometryType.LineString:
                                case OgcGeometryType.MultiLineString:
                                    for (int j = 0; j < geo.NumGeometries; j++)
                                    {
                                        var part = geo.GetGeometryN(j);
                                        lLines.Add(part as ILineString);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            result = new NetTopologySuite.Geometries.MultiLineString(lLines.ToArray());
                            break;
                        case OgcGeometryType.Polygon:
                        case OgcGeometryType.MultiPolygon:
                            var lPolygons = new List<IPolygon>();
                            for (int j = 0; j < result.NumGeometries; j++)
                            {
                                var part = result.GetGeometryN(j);
                                lPolygons.Add(part as IPolygon);
                            }
                            switch (geo.OgcGeometryType)
                            {
                                case OgcGeometryType.Polygon:
                                case OgcGeometryType.MultiPolygon:
                                    for (int j = 0; j < geo.NumGeometries; j++)
                                    {
                                        var part = geo.GetGeometryN(j);
                                        lPolygons.Add(part as IPolygon);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            result = new NetTopologySuite.Geometries.MultiPolygon(lPolygons.ToArray());
                            break;
                    }
                }
            }
            return result;
        }
    }
}
