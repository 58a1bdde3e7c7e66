// Stand-in for Teigha.Geometry (ODA's CAD engine, not served): 2D/3D points, vectors and the
// affine matrix the view uses to map world to device coordinates.
namespace Teigha.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Point3d TransformBy(Matrix3d matrix)
        {
            return matrix.Apply(X, Y, Z, true);
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        /// <summary>A vector is moved by the matrix's scale and rotation, not by its translation.</summary>
        public Vector3d TransformBy(Matrix3d matrix)
        {
            var p = matrix.Apply(X, Y, Z, false);
            return new Vector3d(p.X, p.Y, p.Z);
        }
    }

    /// <summary>A 2D affine map in the XY plane (Z passes through): x' = a x + b y + c, y' = d x + e y + f.</summary>
    public struct Matrix3d
    {
        private readonly double _a, _b, _c, _d, _e, _f;

        public Matrix3d(double a, double b, double c, double d, double e, double f)
        {
            _a = a; _b = b; _c = c; _d = d; _e = e; _f = f;
        }

        internal Point3d Apply(double x, double y, double z, bool translate)
        {
            return new Point3d(_a * x + _b * y + (translate ? _c : 0), _d * x + _e * y + (translate ? _f : 0), z);
        }

        public Matrix3d Inverse()
        {
            double det = _a * _e - _b * _d;
            double a = _e / det, b = -_b / det, d = -_d / det, e = _a / det;
            return new Matrix3d(a, b, -(a * _c + b * _f), d, e, -(d * _c + e * _f));
        }
    }
}
