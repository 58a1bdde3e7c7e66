/*
 * Holds one geometry as a flat coordinate array plus the start index of each part, and converts it
 * between a packed byte form, a deserialized JSON dictionary and a JSON string. The byte
 * constructor and toBytes use the same layout: a one-byte dimension count, the part and point
 * counts as 32-bit integers, the part start indexes, then every coordinate as a double. The
 * dictionary constructor and toJson both handle three shapes, a single point under x and y, paths
 * and rings, and map between nested point lists and the flat layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Lorvatra.Velritix
{
    public class SShape
    {
        /// <summary>
        /// Index of each part's first point, counted in points, not coordinates; part j ends where
        /// part j+1 starts, and the last part ends at numOfPoints.
        /// </summary>
        public int[] partsOfShape { get; set; }
        /// <summary>
        /// Coordinates stored point after point with numOfDimen values per point, so point i starts
        /// at index i * numOfDimen.
        /// </summary>
        public double[] pointsOfShape { get; set; }

        public int numOfDimen { get; set; }
        public int numOfParts { get; set; }
        public int numOfPoints { get; set; }

        public int RecordNumber { get; set; }
        /// <summary>
        /// RecordNumber and the bounding values are set by neither the constructors nor the
        /// conversions; they keep whatever a caller assigns.
        /// </summary>
        public double XMIN { get; set; }
        public double XMAX { get; set; }
        public double YMIN { get; set; }
        public double YMAX { get; set; }
        public double ZMIN { get; set; }
        public double ZMAX { get; set; }

        /// <summary>
        /// MaxJsonLength is raised to Int32.MaxValue so the serializer's default length limit does
        /// not reject large geometries.
        /// </summary>
        public JavaScriptSerializer Js { get; set; }
        = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
        
        public SShape()
        {
        }
        public SShape(byte[] bytes)
        {
            // Example for two parts and five 2D points: byte 0 holds 2, bytes 1-4 hold 2, bytes
            // 5-8 hold 5, bytes 9-16 hold the two part starts, and bytes 17-96 hold ten doubles,
            // 97 bytes in all.
            numOfDimen = bytes[0];
            numOfParts = BitConverter.ToInt32(bytes, 1);
            numOfPoints = BitConverter.ToInt32(bytes, 5);

            partsOfShape = new Int32[numOfParts];
            int lenPoints = numOfPoints * numOfDimen;
            pointsOfShape = new double[lenPoints];
            // BlockCopy copies raw bytes, so integers and doubles are read in the machine's byte
            // order; a buffer shorter than its counts imply makes the copy throw.
            Buffer.BlockCopy(bytes, 9, partsOfShape, 0, numOfParts * 4);
            Buffer.BlockCopy(bytes, 9 + numOfParts * 4, pointsOfShape, 0, lenPoints * 8);
        }
        public SShape(Dictionary<string,object> json)
        {
            // A point always becomes one two-dimensional part starting at index 0, and any z entry
            // is not read. A dictionary with none of the three keys leaves both arrays null and
            // all counts zero.
            if (json.ContainsKey("x"))
            {
                numOfDimen = 2;
                numOfParts = 1;
                numOfPoints = 1;

                partsOfShape = new int[1];
                pointsOfShape = new double[] { Convert.ToDouble(json["x"]), Convert.ToDouble(json["y"]) };
            }
            else if (json.ContainsKey("paths"))
            {
                ArrayList paths = json["paths"] as ArrayList;
                numOfParts = paths.Count;
                // The dimension comes from the first point of the first part and is assumed for
                // every point; with no parts it stays 0 and the coordinate array is empty.
                if (numOfParts > 0)
                {
                    ArrayList path = paths[0] as ArrayList;
                    ArrayList point = path[0] as ArrayList;
                    numOfDimen = point.Count;
                }

                partsOfShape = new Int32[numOfParts];
                numOfPoints = 0;
                int index = 0;
                // Example: paths [[a,b,c],[d,e]] give part starts {0,3} and numOfPoints 5, so a 2D
                // shape needs ten coordinates.
                foreach (ArrayList path in paths)
                {
                    partsOfShape[index] = numOfPoints;
                    numOfPoints += path.Count;
                    index++;
                }

                index = 0;
                pointsOfShape = new double[numOfPoints * numOfDimen];
                foreach (ArrayList path in paths)
                {
                    foreach (ArrayList point in path)
                    {
                        for (int i = 0; i < numOfDimen; i++)
                        {
                            pointsOfShape[index * numOfDimen + i] = Convert.ToDouble(point[i]);
                        }
                        index++;
                    }
                }
            }
            else if (json.ContainsKey("rings"))
            {
                // Rings are laid out exactly like paths. Only the key differs, and the object does
                // not store it, so toJson must be told which shape to produce.
                ArrayList rings = json["rings"] as ArrayList;
                numOfParts = rings.Count;
                if (numOfParts > 0)
                {
                    ArrayList ring = rings[0] as ArrayList;
                    ArrayList point = ring[0] as ArrayList;
                    numOfDimen = point.Count;
                }

                partsOfShape = new Int32[numOfParts];
                numOfPoints = 0;
                int index = 0;
                foreach (ArrayList ring in rings)
                {
                    partsOfShape[index] = numOfPoints;
                    numOfPoints += ring.Count;
                    index++;
                }

                index = 0;
                pointsOfShape = new double[numOfPoints * numOfDimen];
                foreach (ArrayList ring in rings)
                {
                    foreach (ArrayList point in ring)
                    {
                        for (int i = 0; i < numOfDimen; i++)
                        {
                            pointsOfShape[index * numOfDimen + i] = Convert.ToDouble(point[i]);
                        }
                        index++;
                    }
                }
            }
        }

        public byte[] toBytes()
        {
            // The capacity is exact for a consistent shape. The coordinate loop writes the whole
            // array, so its length, not numOfPoints * numOfDimen, decides how many doubles follow.
            List<byte> list = new List<byte>(9 + 4 * numOfParts + 8 * numOfPoints * numOfDimen);
            list.Add((byte)numOfDimen);
            list.AddRange(BitConverter.GetBytes(numOfParts));
            list.AddRange(BitConverter.GetBytes(numOfPoints));
            for(int i = 0; i < numOfParts; i++)
            {
                list.AddRange(BitConverter.GetBytes(partsOfShape[i]));
            }
            for (int i = 0; i < pointsOfShape.Length; i++)
            {
                list.AddRange(BitConverter.GetBytes(pointsOfShape[i]));
            }
            return list.ToArray();
        }

        public string toJson(string geometryTypeStr)
        {
            // The caller chooses the output shape; any string other than x, paths or rings returns
            // null.
            if (geometryTypeStr.Equals("x"))
            {
                var dicxy = new Dictionary<string, double>();
                dicxy.Add("x", pointsOfShape[0]);
                dicxy.Add("y", pointsOfShape[1]);
                // z is written only when there are three or more dimensions; any further
                // coordinates are dropped.
                if (numOfDimen > 2)
                {
                    dicxy.Add("z", pointsOfShape[2]);
                }
                return Js.Serialize(dicxy);
            }
            else if (geometryTypeStr.Equals("paths"))
            {
                var dicpaths = new Dictionary<string, List<List<List<double>>>>();
                var paths = new List<List<List<double>>>();
                for (int j = 0; j < numOfParts; j++)
                {
                    List<List<double>> pathstring = new List<List<double>>();
                    int start = partsOfShape[j];
                    // Example: part starts {0,3} with numOfPoints 5 give part 0 points 0-2 and
                    // part 1 points 3-4.
                    int end = j == numOfParts - 1 ? numOfPoints : partsOfShape[j + 1];
                    for (int i = start; i < end; i++)
                    {
                        var xyzlist = new List<double>();
                        for (int k = 0; k < numOfDimen; k++)
                        {
                            xyzlist.Add(pointsOfShape[i * numOfDimen + k]);
                        }
                        pathstring.Add(xyzlist);
                    }
                    paths.Add(pathstring);
                }
                dicpaths.Add("paths", paths);
                return Js.Serialize(dicpaths);
            }
            else if (geometryTypeStr.Equals("rings"))
            {
                var dicrings = new Dictionary<string, List<List<List<double>>>>();
                var rings = new List<List<List<double>>>();
                for (int j = 0; j < numOfParts; j++)
                {
                    List<List<double>> ringstring = new List<List<double>>();
                    int start = partsOfShape[j];
                    int end = j == numOfParts - 1 ? numOfPoints : partsOfShape[j + 1];
                    for (int i = start; i < end; i++)
                    {
                        var xyzlist = new List<double>();
                        for (int k = 0; k < numOfDimen; k++)
                        {
                            xyzlist.Add(pointsOfShape[i * numOfDimen + k]);
                        }
                        ringstring.Add(xyzlist);
                    }
                    rings.Add(ringstring);
                }
                dicrings.Add("rings", rings);

                return Js.Serialize(dicrings);
            }
            return null;
        }

    }

}
