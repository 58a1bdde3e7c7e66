/*
 * Converts between NetTopologySuite geometries and JSON geometry text keyed by x/y, paths or
 * rings, and also reads WKT. JsonStrToGeometry picks a parser by which key is present, and the
 * SQLite functions in this assembly call it on each stored value. GeometryToJsonStr goes the other
 * way, choosing a writer by OGC type. Polygon rings are read in order, grouped into shells and
 * holes, and the shells are then merged into one polygon or multipolygon. The class is static and
 * keeps no state between calls.
 */
using System.Collections.Generic;
using GeoAPI.Geometries;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using NetTopologySuite.IO;
namespace Lorvatra.Velritix.DotSpatialHelper
{
    public static class GeometryHelper
    {
        public static IGeometry JsonStrToGeometry(string geometryStr)
        {
            IGeometry geometry = null;
            Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(geometryStr);
            // Keys are tested in the order x, paths, rings, and text with none of them returns
            // null.
            if (jsonObj.ContainsKey("x"))
            {
                geometry = JsonStrToPoint(geometryStr);
            }
            else if (jsonObj.ContainsKey("paths"))
            {
                geometry = JsonStrToLineString(geometryStr);
            }
            else if (jsonObj.ContainsKey("rings"))
            {
                geometry = JsonStrToPolygon(geometryStr);
            }
            return geometry;
        }





        /// <summary>
        /// Reads a geometry from well-known text.
        /// </summary>
        public static IGeometry WktStrToGeometry(string wktStr)
        {
            WKTReader rd = new WKTReader();
            return rd.Read(wktStr);
        }

        public static IGeometry JsonStrToPolygon(string jsonStr)
        {
            Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
            // Nested arrays come back from the dictionary as JArray, so each ring and point is
            // cast to JArray, and only the first two numbers of a point are read.
            JArray ringsArr = (JArray)jsonObj["rings"];
            var dic = new Dictionary<LinearRing, List<LinearRing>>();
            LinearRing shell = null;
            Polygon polygon = null;
            foreach (JToken ringToken in ringsArr)
            {
                List<Coordinate> coordinates = new List<Coordinate>();
                JArray ringArray = (JArray)ringToken;
                // An empty ring makes the whole result null, even when other rings were already
                // read.
                if (ringArray.Count == 0)
                {
                    return null;
                }
                foreach (JToken pointToken in ringArray)
                {
                    JArray pointArray = (JArray)pointToken;
                    coordinates.Add(new Coordinate(Convert.ToDouble(pointArray[0]), Convert.ToDouble(pointArray[1])));
                }
                if (coordinates.Count > 0)
                {
                    // LinearRing needs a closed ring, so the first coordinate is appended when the
                    // last differs from it; [[0,0],[4,0],[4,4],[0,4]] gains a fifth point [0,0].
                    if (!coordinates[0].Equals(coordinates[coordinates.Count - 1]))
                    {
                        coordinates.Add(coordinates[0]);
                    }

                }
                LinearRing ring = new LinearRing(coordinates.ToArray());
                // The first ring is a shell. A later ring inside the current polygon (the most
                // recent shell with its holes so far) becomes another hole of that shell, and any
                // other ring starts a new shell. Only the latest shell is tested, so holes must
                // follow their own shell: rings A, then B inside A, then C outside A give A with
                // hole B, plus C alone.
                if (polygon == null)
                {
                    shell = ring;
                    polygon = new Polygon(shell);
                    var holes = new List<LinearRing>();
                    dic.Add(shell, holes);
                }
                else
                {
                    if (polygon.Contains(ring))
                    {
                        dic[shell].Add(ring);
                        var hs = dic[shell].ToArray();
                        polygon = new Polygon(shell, hs);
                    }
                    else
                    {
                        shell = ring;
                        polygon = new Polygon(shell);
                        var holes = new List<LinearRing>();
                        dic.Add(shell, holes);
                    }

                }
            }
            IGeometry multiPolygon = null;
            // Shells are merged in dictionary order. A polygon overlapping the running result is
            // joined by Union, and a disjoint one is added beside the result's parts in a new
            // MultiPolygon. With no rings the result stays null.
            foreach (var item in dic)
            {
                var oneShell = item.Key;
                var oneHoles = item.Value.ToArray();
                IGeometry onePolygon = new Polygon(oneShell, oneHoles);
                if (multiPolygon == null)
                {
                    multiPolygon = onePolygon;
                }
                else
                {
                    if (multiPolygon.Intersects(onePolygon))
                    {
                        IGeometry intersection = multiPolygon.Intersection(multiPolygon);
                        multiPolygon = intersection.Union(onePolygon);
                    }
                    else
                    {
                        var list = new List<IPolygon>();
                        // Collects the parts of both geometries; a single Polygon counts as one
                        // part.
                        for (int i = 0; i < multiPolygon.NumGeometries; i++)
                        {
                            var p = multiPolygon.GetGeometryN(i) as IPolygon;
                            list.Add(p);
                        }
                        for (int i = 0; i < onePolygon.NumGeometries; i++)
                        {
                            var p = onePolygon.GetGeometryN(i) as IPolygon;
                            list.Add(p);
                        }
                        multiPolygon = new MultiPolygon(list.ToArray());
                    }

                }
            }
            return multiPolygon;
        }

        public static IGeometry JsonStrToLineString(string jsonStr)
        {
            Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
            // Only the first path is read, so a value with several paths yields a LineString of
            // the first one.
            JArray paths = (JArray)jsonObj["paths"];
            JArray pathsArr = (JArray)paths[0];
            List<Coordinate> coordinates = new List<Coordinate>();
            foreach (object pointToken in pathsArr)
            {
                JArray pointArray = (JArray)pointToken;
                coordinates.Add(new Coordinate(Convert.ToDouble(pointArray[0]), Convert.ToDouble(pointArray[1])));
            }
            return new LineString(coordinates.ToArray());
        }
        public static IGeometry JsonStrToPoint(string jsonStr)
        {
            Dictionary<string, object> jsonObj = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
            // A missing coordinate defaults to 0.
            double x = jsonObj.ContainsKey("x") ? Convert.ToDouble(jsonObj["x"]) : 0;
            double y = jsonObj.ContainsKey("y") ? Convert.ToDouble(jsonObj["y"]) : 0;
            return new Point(x, y);
        }

        public static string GeometryToJsonStr(IGeometry geometry)
        {
            string jsonStr = string.Empty;
            // MultiLineString shares the line writer, and any type not listed, such as MultiPoint,
            // throws.
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    jsonStr = PointToJsonStr(geometry);
                    break;
                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString:
                    jsonStr = LineToJsonStr(geometry);
                    break;
                case OgcGeometryType.Polygon:
                    jsonStr = PolygonToJsonStr(geometry);
                    break;
                case OgcGeometryType.MultiPolygon:
                    jsonStr = MultiPolygonToJsonStr(geometry);
                    break;
                default:
                    throw new Exception("不支持的类型");
            }
            return jsonStr;
        }

        public static string PointToJsonStr(IGeometry geometry)
        {
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            jsonObj.Add("x", geometry.Coordinate.X);
            jsonObj.Add("y", geometry.Coordinate.Y);
            string jsonStr = JsonConvert.SerializeObject(jsonObj);
            jsonObj.Clear();
            return jsonStr;
        }
        public static string LineToJsonStr(IGeometry geometry)
        {
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            List<object> listObj = new List<object>();
            // Each part becomes one path; a plain LineString has one part, so the output is always
            // a list of paths, each a list of [x, y].
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                List<double[]> pathsArray = new List<double[]>();
                var childGeometry = geometry.GetGeometryN(i);
                for(int j=0;j<childGeometry.NumPoints;j++)
                {
                    var point = childGeometry.Coordinates[j];
                    pathsArray.Add(new double[] { point.X, point.Y });
                }
                listObj.Add(pathsArray);
            }
            jsonObj.Add("paths", listObj);
            string jsonStr = JsonConvert.SerializeObject(jsonObj);
            jsonObj.Clear();
            return jsonStr;
        }

        public static string PolygonToJsonStr(IGeometry geometry)
        {
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            List<List<double[]>> ringsArray = new List<List<double[]>>();
            // A Polygon has one part. Its shell is written first and its holes follow, which is
            // the order JsonStrToPolygon needs to regroup them.
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                
                Polygon polygon = geometry.GetGeometryN(i) as Polygon;
                List<double[]> ringArray = new List<double[]>();
                var shell = polygon.Shell;
                for (int j = 0; j < shell.NumPoints; j++)
                {
                    var coor = shell.Coordinates[j];
                    ringArray.Add(new double[] { coor.X, coor.Y });
                }
                // Closes the ring only if its own first and last coordinates differ.
                if (shell.Coordinates[0].X != shell.Coordinates[shell.NumPoints - 1].X || shell.Coordinates[0].Y != shell.Coordinates[shell.NumPoints - 1].Y)
                {
                    ringArray.Add(new double[] { shell.Coordinates[0].X, shell.Coordinates[0].Y });
                }
                ringsArray.Add(ringArray);

                foreach (var item in polygon.Holes)
                {
                    List<double[]> holeArray = new List<double[]>();
                    for (int j = 0; j < item.NumPoints; j++)
                    {
                        var coor = item.Coordinates[j];
                        holeArray.Add(new double[] { coor.X, coor.Y });
                    }

                    if (item.Coordinates[0].X != item.Coordinates[item.NumPoints - 1].X || item.Coordinates[0].Y != item.Coordinates[item.NumPoints - 1].Y)
                    {
                        holeArray.Add(new double[] { item.Coordinates[0].X, item.Coordinates[0].Y });
                    }
                    ringsArray.Add(holeArray);
                }

            }
            jsonObj.Add("rings", ringsArray);
            return JsonConvert.SerializeObject(jsonObj);
        }

        public static string MultiPolygonToJsonStr(IGeometry geometry)
        {
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            List<List<double[]>> ringsArray = new List<List<double[]>>();
            // Every part's shell and holes go into one flat rings list, each shell followed by its
            // own holes. Reading it back therefore relies on JsonStrToPolygon's containment test
            // to rebuild the parts.
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                IPolygon polygon = geometry.GetGeometryN(i) as IPolygon;
                List<double[]> ringArray = new List<double[]>();
                var shell = polygon.Shell;
                for (int j = 0; j < shell.NumPoints; j++)
                {
                    var coor = shell.Coordinates[j];
                    ringArray.Add(new double[] { coor.X, coor.Y });
                }
                if (shell.Coordinates[0].X != shell.Coordinates[shell.NumPoints - 1].X || shell.Coordinates[0].Y != shell.Coordinates[shell.NumPoints - 1].Y)
                {
                    ringArray.Add(new double[] { shell.Coordinates[0].X, shell.Coordinates[0].Y });
                }
                ringsArray.Add(ringArray);

                foreach (var item in polygon.Holes)
                {
                    List<double[]> holeArray = new List<double[]>();
                    for (int j = 0; j < item.NumPoints; j++)
                    {
                        var coor = item.Coordinates[j];
                        holeArray.Add(new double[] { coor.X, coor.Y });
                    }

                    if (item.Coordinates[0].X != item.Coordinates[item.NumPoints - 1].X || item.Coordinates[0].Y != item.Coordinates[item.NumPoints - 1].Y)
                    {
                        holeArray.Add(new double[] { item.Coordinates[0].X, item.Coordinates[0].Y });
                    }
                    ringsArray.Add(holeArray);
                }

            }
            jsonObj.Add("rings", ringsArray);
            // The type entry is written as Polygon; JsonStrToGeometry ignores it and chooses by
            // the rings key.
            jsonObj.Add("type", OgcGeometryType.Polygon.ToString());
            return JsonConvert.SerializeObject(jsonObj);
        }
    }
}
