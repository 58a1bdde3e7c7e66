using Teigha.DatabaseServices;
using Teigha.Geometry;
using View = Teigha.GraphicsSystem.View;

namespace ZalvaTia.DataProcess.Conversions
{
    /// <summary>
    /// Pans and zooms a drawing's view for the CAD viewer and the DWG conversion.
    /// </summary>
    public static class CadHelper
    {
        /// <summary>
        /// Moves the picture by x, y device pixels (y downward): the view moves the other way.
        /// </summary>
        public static void Transform(View view, double x, double y)
        {
            Vector3d vector = new Vector3d(-x, -y, 0).TransformBy(view.WorldToDeviceMatrix.Inverse());
            view.Dolly(vector);
        }

        /// <summary>
        /// Moves the picture so the point under startPoint comes under endPoint (device pixels).
        /// </summary>
        public static void Transform(View view, Point2d startPoint, Point2d endPoint)
        {
            Transform(view, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
        }

        /// <summary>
        /// Sets the drawing's current viewport to its extents, or to its limits when it is empty.
        /// </summary>
        public static void ZoomToExtents(Database database)
        {
            double xMin, yMin, xMax, yMax;
            GetExtents(database, out xMin, out yMin, out xMax, out yMax);
            var viewport = database.CurrentViewport;
            viewport.CenterPoint = new Point2d((xMin + xMax) / 2, (yMin + yMax) / 2);
            viewport.Width = xMax - xMin;
            viewport.Height = yMax - yMin;
        }

        /// <summary>
        /// The drawing's extents; an empty drawing (extents inverted) gives its limits.
        /// </summary>
        public static void GetExtents(Database database, out double xMin, out double yMin, out double xMax, out double yMax)
        {
            if (database.Extmax.X >= database.Extmin.X && database.Extmax.Y >= database.Extmin.Y)
            {
                xMin = database.Extmin.X;
                yMin = database.Extmin.Y;
                xMax = database.Extmax.X;
                yMax = database.Extmax.Y;
            }
            else
            {
                xMin = database.Limmin.X;
                yMin = database.Limmin.Y;
                xMax = database.Limmax.X;
                yMax = database.Limmax.Y;
            }
        }
    }
}
