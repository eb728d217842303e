/*
 * Turns a shape map into the metre-based GeometryData that the guide draws. Each shape is sorted
 * by its kind into points, polylines or polygons, and every vertex is projected from degrees
 * through Geo.DegreesToMetres.
 */
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Guide
{
    public static class DataConverter
    {
        /// <summary>The map's points, polylines and polygons, from degrees (X longitude, Y latitude) to metres.</summary>
        public static GeometryData ShapeMapToGeometryData(ShapeMap shapeMap)
        {
            var data = new GeometryData();
            foreach (Shape shape in shapeMap.Shapes)
            {
                // Shapes of any other kind match no case and are left out, so an empty or
                // unmatched map yields an empty GeometryData.
                switch (shape)
                {
                    case PointShape point:
                        data.Points.Add(Geo.DegreesToMetres(point.Point));
                        break;
                    case PolyLineShape polyLine:
                        foreach (PolyLine2D line in polyLine.PolyLines)
                            data.PolyLines.Add(new PolyLine2D(ToMetres(line)));
                        break;
                    case PolygonShape polygon:
                        foreach (Polygon2D outline in polygon.Polygons)
                            data.Polygons.Add(new Polygon2D(ToMetres(outline)));
                        break;
                }
            }
            return data;
        }

        /// <summary>
        /// Polygon outlines are passed here too, so Polygon2D must convert to PolyLine2D. Each call
        /// builds a new array of projected vertices.
        /// </summary>
        private static Point2D[] ToMetres(PolyLine2D line) => line.Select(Geo.DegreesToMetres).ToArray();
    }
}
