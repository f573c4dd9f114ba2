using System;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    /// <summary>
    /// Mesh editing helpers acting on the single PolyShape set by Init; all calls need Init first.
    /// </summary>
    static class Geometry
    {
        private static PolyShape pS;
        public static void Init(PolyShape polyShape)
        {
            pS = polyShape;
        }

        public static int AddVertex(Vector3 punkt)
        {
            return pS.AddVertex(punkt);
        }
        public static void RemoveVertex(int wierzcholek)
        {

            // After a removal the following triangles shift down by three indices, so i steps back
            // to recheck the same slot.
            for (int i = 0; i < pS.indicesCount(); i += 3)
            {
                for (int j = 0; j < 3; ++j)
                {
                    if (pS.GetIndices(i + j) == wierzcholek)
                    {
                        RemoveTriangle(i, true);
                        i -= 3; break;
                    }
                }
            }
        }

        public static void AddTriangle(int numerWielokata, int p1, int p2, int p3, bool zapis = true)
        {
            // Recorded before indices are added so the stored start equals the position the
            // triangle will occupy.
            if (zapis) EdycjaZmian.ZapiszDodanie(new Trojkat(p1, p2, p3, pS.indicesCount(), numerWielokata));
            pS.AddIndices(p1);
            pS.AddIndices(p2);
            pS.AddIndices(p3);
            pS.AddPolygons(numerWielokata);
        }
        public static void AddTriangle(int numerWielokata, Trojkat t)
        {
            AddTriangle(numerWielokata, t.P1, t.P2, t.P3, true);
        }

        /// <summary>
        /// Metoda dodaje nowy trojkat o zadanych parametrach pod miejsce "start" (mikrotrojkat jest przesuniety w cx wektorze indices o 3 pozycje dalej
        /// </summary>
        /// <param name="numerWielokata">Wielokat jest numerem trojkata w wektorze numerWierzcholkow</param>
        /// <param name="p1">Pierwszy wierzcholek</param>
        /// <param name="p2">Drugi wierzcholek </param>
        /// <param name="p3">Trzeci wierzcholek</param>
        /// <param name="start">Numer pod ktorym rosznoszony jest rzeczony trojkat</param>
        public static void AddTriangleAt(int numerWielokata, int p1, int p2, int p3, int start)
        {
            pS.InsertIndices(start, p1);
            pS.InsertIndices(start + 1, p2);
            pS.InsertIndices(start + 2, p3);

            // Polygon numbers are stored one per triangle, so the index position divided by 3 is
            // the triangle slot.
            pS.InsertPolygons(start / 3, numerWielokata);
        }

        public static void RemoveTriangle(int p, bool zapis = true)
        {
            if (zapis) EdycjaZmian.ZapiszUsuniecie(new Trojkat(pS.GetIndices(p), pS.GetIndices(p + 1), pS.GetIndices(p + 2), p, pS.GetPolygons(p / 3)));
            // Removes the highest index first so p and p + 1 still point at this triangle's
            // entries.
            pS.RemoveIndicesAt(p + 2);
            pS.RemoveIndicesAt(p + 1);
            pS.RemoveIndicesAt(p);
            pS.RemovePolygonsAt(p / 3);
        }

        public static Vector3 WhereLineIntersectsSurface(Vector3 punkt1, Vector3 punkt2, Plaszczyzna p)
        {
            // Parametric line through punkt2 with direction punkt1 - punkt2; t = 0 gives punkt2
            // and t = 1 gives punkt1.
            Vector3 kierunek = punkt1 - punkt2;
            // Zero when the line is parallel to the plane, making t infinite or NaN.
            float wyznacznik = Vector3.Dot(kierunek, p.Cross);
            float t = (Vector3.Dot(p.Cross, p.Point) - Vector3.Dot(p.Cross, punkt2)) / wyznacznik;

            return (kierunek * t) + punkt2;
        }
        /// <summary>
        /// Na podstawie dwóch punktow oblicza czy przecinają wybęny trojkat 
        /// </summary>
        /// <param name="j">Numer wiekrzcholków</param>
        /// <returns>Jeżeli nie przecina to zawiera wspolrzędne Vector3.Zero</returns>
        public static Vector3 WhereLineIntersectTriangle(Vector3 p1, Vector3 p2, int j)
        {
            return WhereLineIntersectTriangle(p1, p2, new Trojkat(pS.Triangles(j), pS.Triangles(j + 1), pS.Triangles(j + 2)));
        }

        public static Vector3 WhereLineIntersectTriangle(Vector3 p1, Vector3 p2, Trojkat t)
        {
            Vector3 pos1 = pS.VerticesPos(t.P1);
            Vector3 pos2 = pS.VerticesPos(t.P2);
            Vector3 pos3 = pS.VerticesPos(t.P3);

            Vector3 normalna = Normalna(pos1, pos2, pos3);
           
            Vector3 result = WhereLineIntersectsSurface(p1, p2, new Plaszczyzna(normalna, pos1));

            if (IsPointInTriangle(result, t))
            {
                return result;
            }
            else
            {
                // Vector3.Zero doubles as the no-hit result, so a true hit at the origin cannot be
                // told apart.
                return Vector3.Zero;
            }
        }

        #region Trojkaty

        /// <summary>
        /// Określa czy punkt p znajduje się wynajdującego sie w zbiorze trójkątą t
        /// </summary>
        public static bool IsPointInTriangle(Vector3 p, Trojkat t)
        {
            Vector3 p0_pos = pS.VerticesPos(t.P1);
            Vector3 p1_pos = pS.VerticesPos(t.P2);
            Vector3 p2_pos = pS.VerticesPos(t.P3);

            return IsPointInTriangle(p, p0_pos, p1_pos, p2_pos);
        }

        public static bool IsPointInTriangle(Vector3 p, Vector3 p0_pos, Vector3 p1_pos, Vector3 p2_pos)
        {
            // The point is inside when, for every edge, it lies on the same side as the opposite
            // vertex; points on an edge count as inside.
            return SameSide(p, p0_pos, p1_pos, p2_pos) && SameSide(p, p1_pos, p0_pos, p2_pos)
            && SameSide(p, p2_pos, p0_pos, p1_pos);
        }

        /// <summary>
        /// Wektory obliczane są do rzutowania punktu p na rzutknie zawierającą punkty p0, p1, p2.
        /// </summary>
        /// <param name="p">przyjmowany punkt do przetestowania</param>
        private static bool SameSide(Vector3 p, Vector3 p0_pos, Vector3 p1_pos, Vector3 p2_pos)
        {
            Vector3 v1 = Normalna(p2_pos, p1_pos, p);
            Vector3 v2 = Normalna(p2_pos, p1_pos, p0_pos);

            // Jeśli punkt p leży w tej samej strnie co p0 to iloczyn skalarny
            // V1 i V2 jest nie ujmenym       
            return SameSide(v1, v2);
        }

        public static bool SameSide(Vector3 v1, Vector3 v2)
        {
            // A zero dot product counts as the same side, so boundary points are accepted.
            if (Vector3.Dot(v1, v2) >= 0)
                return true;
            else
                return false;
        }

        public static Vector3 Normalna(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            Vector3 v1 = p1 - p0;
            Vector3 v2 = p2 - p0;

            // Degenerate triangles give a zero cross product and Normalize then returns NaN
            // components.
            return Vector3.Normalize(Vector3.Cross(v1, v2));
        }


        public static Vector3 Normalna(int p1, int p2, int p3)
        {
            return Normalna(pS.VerticesPos(p1), pS.VerticesPos(p2), pS.VerticesPos(p3));
        }

        ///  <summary>
        ///  Dla trojkata podanego jako 3 parametry przeprowadza iloczyn skalarny na jego normalnej i <paramref name="_cross"/> aby okreslic prawidlowe uklad wierzcholkow trojkata <see cref="Trojkat"/> wzgledem wspolrzednych X Y Z  
        /// </summary>
        /// <returns><see cref="Trojkat"/></returns>
        internal static Trojkat GetTriangleUsingCross(int p1, int p2, int p3, Vector3 _cross)
        {
            // Keeps winding so the normal faces along _cross; otherwise the first and third
            // vertices are swapped.
            if (Vector3.Dot(Normalna(p1, p2, p3), _cross) > 0)
                return new Trojkat(p1, p2, p3);
            else
                return new Trojkat(p3, p2, p1);
        }

        internal static void AddTriangleCross(int numerWielokata, int p1, int p2, int p3, Vector3 _cross)
        {
            Trojkat t = GetTriangleUsingCross(p1, p2, p3, _cross);
            AddTriangle(numerWielokata, t);
        }
        #endregion


        #region Rzutowanie

        public static Vector3 Rzutowanie(int vertex, Plaszczyzna p)
        {

            return Rzutowanie(pS.VerticesPos(vertex), p);
        }

        public static Vector3 Rzutowanie(Vector3 punkt, Plaszczyzna p)
        {
            // rzutowanie punktu przyjętego v
            // na podstawie r - równania plaszczyzny
            float l = OdlegloscPktDoPla(punkt, p);

            // Assumes p.Cross is unit length; otherwise the distance and projection are scaled by
            // its length.
            Vector3 r0 = p.Cross * l;
            return punkt - r0;
        }

        public static float OdlegloscPktDoPla(Vector3 punkt, Plaszczyzna p)
        {
            return Vector3.Dot(punkt - p.Point, p.Cross);
        }
        #endregion
        /// <summary>
        /// Zwraca wierzcholek potencjalnie jedynny znajdujacy sie po jedenej stronie plaszczyzny
        /// </summary>
        /// <param name="trojkat">wierzcholek trojkta</param>
        /// <param name="p">Plaszczyzna</param>
        /// <returns>zwraca 0 1 lub 2, jeden z wierzcholkow trojaknte ktory znajduje sie po jenjej stronie g</returns>
        public static int ZnajdzWierzcholekPojedynczy(int trojkat, Plaszczyzna p)
        {
            // Signed distances of the three vertices from the plane.
            float d0 = Vector3.Dot(pS.VerticesPos(pS.Triangles(trojkat)) - p.Point, p.Cross);
            float d1 = Vector3.Dot(pS.VerticesPos(pS.Triangles(trojkat + 1)) - p.Point, p.Cross);
            float d2 = Vector3.Dot(pS.VerticesPos(pS.Triangles(trojkat + 2)) - p.Point, p.Cross);

            // The vertex whose sign differs from the other two is the one alone; -1 when any
            // vertex lies on the plane or all lie on one side.
            if (d0 * d1 > 0 && d0 * d2 < 0) return 2;
            if (d0 * d2 > 0 && d0 * d1 < 0) return 1;
            if (d1 * d2 > 0 && d1 * d0 < 0) return 0;
            return -1;
        }
        public static float SignedAngle(Vector3 wektor1, Vector3 wektor2, Plaszczyzna p)
        {
           // Sign comes from the plane normal, giving a range of -pi to pi, e.g. a quarter turn
           // counterclockwise around p.Cross gives +pi/2.
           return (float)Math.Atan2(Vector3.Dot(Vector3.Cross(wektor1, wektor2), p.Cross), Vector3.Dot(wektor1, wektor2));
        }

        internal static float OdlegloscPomiedzy(int p1, int p2)
        {
            Vector3 v1 = pS.VerticesPos(p1);
            Vector3 v2 = pS.VerticesPos(p2);
            return (v1 - v2).Length();
        }

        internal static Vector3[] CreateCone(Vector3 pos, Vector3 normalna, int kat, int wysokosc)
        {
            // Base radius from height and side angle in degrees, e.g. height 1000 at 45 degrees
            // gives 1000; truncated to an integer.
            int length = (int)(wysokosc / Math.Tan((kat / 180.0) * Math.PI));
            // A vector perpendicular to the normal because its dot with the normal is zero; it is
            // zero, and Normalize yields NaN, when all normal components are equal.
            Vector3 prostopadly = new Vector3(normalna.Z - normalna.Y, normalna.X - normalna.Z, normalna.Y - normalna.X);
            prostopadly.Normalize();

            Vector3 przeciwny = -prostopadly;
            Vector3 kierunek1North = Vector3.Cross(normalna, prostopadly);
            Vector3 kierunek2East = Vector3.Cross(normalna, przeciwny);

            // Four base points at 90 degree steps around pos plus the apex along the normal; the
            // normal is assumed to be unit length.
            return new Vector3[] { pos + prostopadly * length, pos + przeciwny * length, pos + kierunek1North * length, pos + kierunek2East * length, pos + normalna * wysokosc };
        }
    }
}
