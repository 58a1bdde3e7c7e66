/*
 * Converts between OGR geometries and a JSON text form: x/y for points, paths for lines and rings
 * for polygons. One JavaScriptSerializer is shared by both directions. JsonStrToGeometry
 * deserializes into a dictionary, picks the shape by the key it finds, and hands the dictionary to
 * a private builder. GeometryToJsonStr switches on the OGR type and hands off to a private writer
 * that builds nested lists and serializes them. The JSON rings carry no grouping, so reading them
 * back rebuilds outer rings and holes by testing containment, and a written multipolygon's flat
 * ring list is regrouped the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Lorvatra.Velritix.GdalHelper
{
    /// <summary>
    /// 几何体绘制类
    /// </summary>
    public static class GeometryHelper
    {
        /// <summary>
        /// 构造器
        /// </summary>
        static GeometryHelper()
        {
            if (js == null)
            {
                js = new JavaScriptSerializer
                {
                    MaxJsonLength = Int32.MaxValue
                };
            }
        }
        /// <summary>
        /// Shared by every conversion in both directions and created once by the static
        /// constructor. That constructor raises MaxJsonLength to Int32.MaxValue so long coordinate
        /// lists are not rejected by the serializer's default length limit.
        /// </summary>
        private static JavaScriptSerializer js;

        /// <summary>
        /// 把点对象字典转换成点
        /// </summary>
        /// <param name="dictionary">点对象字典</param>
        /// <returns></returns>
        private static OSGeo.OGR.Geometry DictionaryToPoint(Dictionary<string, object> dictionary)
        {
            double x = dictionary.ContainsKey("x") ? Convert.ToDouble(dictionary["x"]) : 0,
                   y = dictionary.ContainsKey("y") ? Convert.ToDouble(dictionary["y"]) : 0;
            OSGeo.OGR.Geometry g = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint); 
            g.AddPoint_2D(x, y);
            return g;
        }

        /// <summary>
        /// 把线对象字典转换为几何（线）
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        private static OSGeo.OGR.Geometry DictionaryToLine(Dictionary<string, object> dictionary)
        {
            OSGeo.OGR.Geometry g = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbLineString);

            // Expects "paths" as an array of paths, each an array of [x, y] pairs; these casts
            // rely on the serializer decoding JSON arrays as ArrayList. Only the first path is
            // read, so {"paths":[[[0,0],[1,1]],[[5,5],[6,6]]]} gives LINESTRING (0 0,1 1). An
            // empty "paths" array throws at index 0.
            System.Collections.ArrayList pathsArray = (System.Collections.ArrayList)dictionary["paths"];
            System.Collections.ArrayList firstPath = (System.Collections.ArrayList)pathsArray[0];

            foreach (var item in firstPath)
            {
                System.Collections.ArrayList pointArray = (System.Collections.ArrayList)item;
                // Only the first two entries of each pair are used; any further ordinate is
                // ignored.
                double x = Convert.ToDouble(pointArray[0]);
                double y = Convert.ToDouble(pointArray[1]);

                g.AddPoint_2D(x, y);
            }
            return g;
        }

        /// <summary>
        /// 把多边形对象字典转换为几何（多边形）
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static OSGeo.OGR.Geometry DictionaryToPolygon(Dictionary<string, object> dic)
        {
            System.Collections.ArrayList ringsArray = (System.Collections.ArrayList)dic["rings"];

            List<OSGeo.OGR.Geometry> resultPolygon = new List<OSGeo.OGR.Geometry>();
            OSGeo.OGR.Geometry tempPolygon = null;

            // Each ring is compared only with the polygon started most recently: if that polygon
            // contains it, it becomes a hole there, otherwise it starts a new polygon. For rings
            // [A, B, C] with B inside A and C outside, the result is polygon A with hole B plus a
            // separate polygon C, so a hole has to follow its outer ring.
            foreach (var item in ringsArray)
            {
                System.Collections.ArrayList pointArray = (System.Collections.ArrayList)item;
                OSGeo.OGR.Geometry ring = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbLinearRing);
                foreach (var p in pointArray)
                {
                    System.Collections.ArrayList pxy = (System.Collections.ArrayList)p;
                    double x = Convert.ToDouble(pxy[0]);
                    double y = Convert.ToDouble(pxy[1]);
                    ring.AddPoint_2D(x, y);
                }
                // CloseRings repeats the first point when the last one differs, so the input may
                // give rings either open or closed.
                ring.CloseRings();

                if (tempPolygon == null)
                {
                    tempPolygon = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPolygon);
                    tempPolygon.AddGeometry(ring);
                    resultPolygon.Add(tempPolygon);
                }
                else
                {
                    // This probe polygon exists only for the Contains test and is disposed as soon
                    // as the test is done.
                    using (OSGeo.OGR.Geometry ringPolygon = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPolygon))
                    {
                        ringPolygon.AddGeometry(ring);
                        if (tempPolygon.Contains(ringPolygon))
                        {
                            tempPolygon.AddGeometry(ring);
                        }
                        else
                        {
                            tempPolygon = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPolygon);
                            tempPolygon.AddGeometry(ring);
                            resultPolygon.Add(tempPolygon);
                        }
                    }

                }
            }

            // The separate polygons are merged one after another by union into a single geometry.
            // An invalid part is logged and left out of the merge; an invalid first part gives way
            // to the next valid one, and is kept only when no valid part follows.
            OSGeo.OGR.Geometry resultMultiPolygon = null;

            foreach (OSGeo.OGR.Geometry polygon in resultPolygon)
            {
                if (resultMultiPolygon == null)
                {
                    resultMultiPolygon = polygon;
                }
                else
                {
                    if (resultMultiPolygon.IsValid() && polygon.IsValid())
                    {
                        resultMultiPolygon = resultMultiPolygon.Union(polygon);
                    }
                    else
                    {
                        Console.WriteLine("几何体无效");
                        if (polygon.IsValid())
                        {
                            resultMultiPolygon = polygon;
                        }
                    }
                }
            }

            // Null when "rings" is empty; otherwise a single polygon, or the union of several,
            // which for disjoint parts is a multipolygon.
            return resultMultiPolygon;

        }
        /// <summary>
        /// 将Json字符串转换成几何对象
        /// </summary>
        /// <param name="geometryStr"></param>
        /// <returns></returns>
        public static OSGeo.OGR.Geometry JsonStrToGeometry(string geometryStr)
        {
            // Malformed JSON makes Deserialize throw, and the exception reaches the caller.
            Dictionary<string, object> dic = js.Deserialize<Dictionary<string, object>>(geometryStr);
            OSGeo.OGR.Geometry geometry = null;
            // Keys are tested in the order x, paths, rings, so an object carrying more than one is
            // read as the first match; an object with none of them returns null.
            if (dic.ContainsKey("x"))
            {
                geometry = DictionaryToPoint(dic);
            }
            else if (dic.ContainsKey("paths"))
            {
                geometry = DictionaryToLine(dic);
            }
            else if (dic.ContainsKey("rings"))
            {
                geometry = DictionaryToPolygon(dic);
            }
            return geometry;
        }

        /// <summary>
        /// 将几何图形转换成Json字符串
        /// </summary>
        /// <param name="geometry">几何图形</param>
        /// <returns></returns>
        public static string GeometryToJsonStr(OSGeo.OGR.Geometry geometry)
        {
            // Only plain 2D Point, LineString, Polygon and MultiPolygon are written; any other
            // type, including the 2.5D variants, leaves the empty string.
            var geometryType = geometry.GetGeometryType();
            string str = string.Empty;
            switch (geometryType)
            {
                case OSGeo.OGR.wkbGeometryType.wkbPoint:
                    str = PointGeometryToString(geometry);
                    break;
                case OSGeo.OGR.wkbGeometryType.wkbLineString:
                    str = LineGeometryToString(geometry);
                    break;
                case OSGeo.OGR.wkbGeometryType.wkbPolygon:
                    str = PolygonGeometryToString(geometry);
                    break;
                case OSGeo.OGR.wkbGeometryType.wkbMultiPolygon:
                    str = MultiPolygonGeometryToString(geometry);
                    break;
            }

            return str;
        }
        /// <summary>
        /// 点几何转化成String
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private static string PointGeometryToString(OSGeo.OGR.Geometry geometry)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            double[] ps = new double[2];
            // Only the first vertex is read and written as {"x":..,"y":..}, the form
            // DictionaryToPoint reads back.
            geometry.GetPoint_2D(0, ps);
            dic.Add("x", ps[0]);
            dic.Add("y", ps[1]);

            string s = js.Serialize(dic);
            dic.Clear();
            return s;
        }

        /// <summary>
        /// 线几何转换成String
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private static string LineGeometryToString(OSGeo.OGR.Geometry geometry)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            List<object> paths = new List<object>();

            // A LineString reports zero sub-geometries, so n is forced to 1 and the geometry
            // itself becomes the single path. A geometry with parts would give one path per part,
            // all under {"paths":[[[x,y],...],...]}.
            int n = geometry.GetGeometryCount();
            bool single = n == 0;
            if (single)
                n = 1;

            for (int i = 0; i < n; i++)
            {
                List<double[]> pathPoints = new List<double[]>();
                var g = single ? geometry : geometry.GetGeometryRef(i);

                int pointCount = g.GetPointCount();
                for (int j = 0; j < pointCount; j++)
                {
                    double[] point = new double[2];
                    g.GetPoint_2D(j, point);
                    pathPoints.Add(new double[] { point[0], point[1] });
                }
                paths.Add(pathPoints);

            }
            dic.Add("paths", paths);
            return js.Serialize(dic);
        }

        /// <summary>
        /// 面几何转换成String
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private static string PolygonGeometryToString(OSGeo.OGR.Geometry geometry)
        {

            Dictionary<string, List<List<double[]>>> dic = new Dictionary<string, List<List<double[]>>>();
            List<List<double[]>> rings = new List<List<double[]>>();
            // A polygon's sub-geometries are its rings, exterior first and then interiors. Every
            // stored vertex is written, so a closed ring repeats its first point at the end.
            int n = geometry.GetGeometryCount();

            for (int i = 0; i < n; i++)
            {
                var g = geometry.GetGeometryRef(i);
                int pointCount = g.GetPointCount();
                var ring = new List<double[]>();
                for (int k = 0; k < pointCount; k++)
                {
                    double[] point = new double[2];
                    g.GetPoint_2D(k, point);
                    ring.Add(new double[] { point[0], point[1] });
                }
                rings.Add(ring);
            }

            dic.Add("rings", rings);
            return js.Serialize(dic);
        }

        /// <summary>
        /// Writes the rings of every member polygon into one flat "rings" list with no marker
        /// between polygons. DictionaryToPolygon regroups them by containment: two disjoint squares
        /// give rings [s1, s2], s2 is not inside s1, so two polygons are rebuilt and unioned back
        /// into a multipolygon.
        /// </summary>
        private static string MultiPolygonGeometryToString(OSGeo.OGR.Geometry geometry)
        {

            Dictionary<string, object> dic = new Dictionary<string, object>();
            List<List<double[]>> rings = new List<List<double[]>>();
            int n = geometry.GetGeometryCount();

            for (int i = 0; i < n; i++)
            {
                var g = geometry.GetGeometryRef(i);
                var gN = g.GetGeometryCount();
                for (int ix = 0; ix < gN; ix++)
                {
                    var gg = g.GetGeometryRef(ix);
                    int pointCount = gg.GetPointCount();
                    var ring = new List<double[]>();
                    for (int k = 0; k < pointCount; k++)
                    {
                        double[] point = new double[2];
                        gg.GetPoint_2D(k, point);
                        ring.Add(new double[] { point[0], point[1] });
                    }
                    rings.Add(ring);
                }
               
            }

            dic.Add("rings", rings);
            return js.Serialize(dic);
        }

    }
}
