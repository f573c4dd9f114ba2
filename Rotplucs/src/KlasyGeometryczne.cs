using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    /// <summary>
    /// Wynik ray trace'a: lista krawedzi oraz punkty przeciecia na trojkatach.
    /// </summary>
    public class Ray
    {
        public List<Krawedz> Krawedzie;
        public Dictionary<int, int> PunktyNaTrojkatach;

        public Ray(List<Krawedz> krawedzie, Dictionary<int, int> punktyNaTrojkatach)
        {
            Krawedzie = krawedzie;
            PunktyNaTrojkatach = punktyNaTrojkatach;
        }
    }

    public class RayTracedTriangle
    {
        public int NumerTrojkata;
        public Vector3 PunktPrzeciecia;
        public float Dlugosc;

        public RayTracedTriangle(int numerTrojkata, Vector3 punktPrzeciecia, float dlugosc)
        {
            NumerTrojkata = numerTrojkata;
            PunktPrzeciecia = punktPrzeciecia;
            Dlugosc = dlugosc;
        }
    }
    public static class RayTrace
    {
        // rodzaje Ray Trace'u, raczej pomocnicze funkcje pomagajace w operacjach ray traceowych

        public static RayTracedTriangle First(Vector3 from, Vector3 to, PolyShape pS)
        {
            // Returns the nearest hit in front of from. Hits at or behind from are skipped.
            // Returns null when there is none.
            return RayTriangles(from, to, pS).Find(x => x.Dlugosc > 0);
        }

        public static List<RayTracedTriangle> RayTriangles(Vector3 from, Vector3 to, PolyShape pS)
        {
            List<RayTracedTriangle> result = new List<RayTracedTriangle>();
            // The counter steps by 3, so i is the first index of a triangle, not a triangle
            // number.
            for (int i = 0; i < pS.indicesCount(); i += 3)
            {
                Vector3 punktPrzeciecia = Geometry.WhereLineIntersectTriangle(from, to, i);
                // A zero vector means no hit, so a real hit at the origin is dropped.
                if (punktPrzeciecia != Vector3.Zero)
                {
                    float dlugosc = (punktPrzeciecia - from).Length();
                    // Hits behind from get a negative length. After the ascending sort they come
                    // first.
                    if (!Geometry.SameSide(to - from, punktPrzeciecia - from))
                        dlugosc = -dlugosc;
                    result.Add(new RayTracedTriangle(i, punktPrzeciecia, dlugosc));
                }
            }
            result.Sort((x, y) => x.Dlugosc.CompareTo(y.Dlugosc));
            return result;
        }


        // Funkcja trace zwraca obiekt Ray i jako parametr wejsciowy wymaga punktu startowego i docelowego, indeksu wierzcholka startowego, oraz stworzonego wczesniej PolyShape. Zwraca null, jesli
        // nie zostanie znaleziona zadna krawedz. 
        public static Ray Trace(Vector3 from, Vector3 to, int startPoint, PolyShape pS)
        {
            // lista krawedzi wyznaczonych przez ray trace. Jest zwracana.
            List<Krawedz> krawedzie = new List<Krawedz>();
            // slownik punktow poczatkowych i koncowych ray trace'a. Jako klucz wystepuje indeks trojkata.
            Dictionary<int, int> punktyNaTrojkatach = new Dictionary<int, int>();

            int startPointBuff = 0;

            var triangs = RayTriangles(from, to, pS);

            if (triangs.Count == 0) return null;

            // jeżeli wybrany powyżej punkt startowy jest odległy od "from" niż któryś z punktów docelowych...
            //wtedy startowy musi być na przodzie i w liście (co sprawdzam wyżej), dlatego muszę przesunąć
            // punkty o jeden w lewo - do tego celu służy 'rotate'
            bool rotate = false;
            // Drops hits behind from. Each drop flips rotate, so the entry and exit hits stay
            // paired. For example, with two hits behind, rotate ends false. With one hit behind,
            // the start vertex is already inside, so it pairs with the first remaining hit.
            while (triangs[0].Dlugosc < 0)
            {
                triangs.RemoveAt(0);
                if (triangs.Count == 0) return null;
                rotate = !rotate;
            }

            // jeżeli musiałem przesunąc o jednego w lewo, to moim aktualnym jest punkt startowy
            if (rotate)
                startPointBuff = startPoint;

            foreach (var RTT in triangs)
            {
                // Every hit adds a new vertex, even if two triangles share the same intersection
                // point.
                int punkt = Geometry.AddVertex(RTT.PunktPrzeciecia);
                // dodaję punkt na trójkącie do słownika
                punktyNaTrojkatach.Add(RTT.NumerTrojkata, punkt);
                // gdy muszę rotować to punkty definiują krawędź (startowy to wierzchołek istniejący)
                if (rotate)
                    krawedzie.Add(new Krawedz(startPointBuff, punkt));
                // gdy nie muszę rotować, bufor istotny tylko do znalezienia wierzchołka
                else
                    startPointBuff = punkt;

                // naprzemiennie rotuję
                rotate = !rotate;
            }

            // zwracam wszelkie istotne informacje
            return new Ray(krawedzie, punktyNaTrojkatach);
        }
    }

    /// <summary>
    /// Klasa ta okresla geometrycznie płaszczyznę za pomocą punktu przecięcia i normalnej (promień) oraz zawiera podstawowe
    /// operacje arytmetyczne
    /// ?	wektor3 cross (normalna) z zakresu 0 do 1
    /// ?	wektor3 point - punkt, przez ktory przechodzi płaszczyzna
    /// </summary>
    public class Plaszczyzna
    {
        public Vector3 Cross { get; private set; }
        public Vector3 Point { get; private set; }

        public Plaszczyzna(Vector3 _cross, Vector3 _point)
        {
            Cross = Vector3.Normalize(_cross);
            Point = _point;
        }

        /// <summary>
        /// The normal's direction follows the winding order of p1, p2 and p3.
        /// </summary>
        public Plaszczyzna(Vector3 p1, Vector3 p2, Vector3 p3) : this(Geometry.Normalna(p1, p2, p3), p1) { }

        public Plaszczyzna(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 insidePoint) : this(Geometry.Normalna(p1, p2, p3), p1)
        {
            SetPunktWnetrza(insidePoint);
        }

        public void SetPunktWnetrza(Vector3 vector)
        {
            // Flips the normal so the given point lies on its positive side. A point on the plane
            // keeps the current direction.
            Cross = Geometry.OdlegloscPktDoPla(vector, this) < 0 ? -Cross : Cross;
        }
    }

    /// <summary>
    /// Klasa definiujaca punkty na krawedzi. Wykozystywana w PolyShape
    /// </summary>
    class PunktNaKrawedzi
    {
        public int V1 { get; private set; }
        public int V2 { get; private set; }
        public int Point { get; private set; }

        public PunktNaKrawedzi(int v1, int v2, int p)
        {
            V1 = v1;
            V2 = v2;
            Point = p;
        }
    }

    /// <summary>
    /// Klasa wielokata. Wielokat to figura plaska wypukla, ktorej wszystkie punkty leza na tej samej płaszczyznie
    /// i jest wypukla. wielokat ma :
    /// ?	swoją plaszczyzne
    /// ?	liste krawędzi, które tworzą ten kształt
    /// </summary>
    public class Wielokat
    {
        public Plaszczyzna Plaszcz { get; private set; }
        public List<Krawedz> Krawedzie { get; set; }

        public Wielokat(Plaszczyzna p)
        {
            Plaszcz = p;
            Krawedzie = new List<Krawedz>();
        }

    }

    /// <summary>
    /// Krawedz to para punktow, definiowana jako numer w tablicy wierzcholkow IndexArray
    /// </summary>
    public class Krawedz
    {
        public Krawedz(int p1, int p2)
        {
            P1 = p1;
            P2 = p2;
        }

        public int P1 { get; set; }
        public int P2 { get; set; }
        public override string ToString()
        {
            return "" + P1 + ", " + P2;
        }

        /// <summary>
        /// Bardzo przydatna metoda to porownania dwoch krawedzi, poniewaz biblioteki polega na tym, co zwraca
        /// metoda. Biblioteka przechowuje wszystko w slownikach, moge wiec porownac krawedz, nie martwiac
        /// sie o przechowywanie duplikatow. 
        /// </summary>
        /// <param name="obj">Krawedz</param>
        /// <returns>Prawda, jesli krawedz jest taka sama</returns>
        public override bool Equals(object obj)
        {
            Krawedz krawedz = obj as Krawedz;
            if (krawedz != null)
            {
                // Equality depends on direction, so the edge (1,2) differs from (2,1). The hash is
                // still symmetric, so the two land in the same bucket.
                return ((this.P1 == krawedz.P1) && (this.P2 == krawedz.P2));
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The sum can overflow. This wraps silently unless checked arithmetic is turned on.
            return this.P1.GetHashCode() + this.P2.GetHashCode();
        }
    }

    /// <summary>
    /// Klasa trojkata jest uzywana do bajecznego przechowywania danych o figurze. Przy stworzeniu figury, generowane sa trójkaty.
    /// </summary>
    public class Trojkat
    {
        // w którym jestem teraz wielokącie
        public int NumerWielokata;

        public Trojkat(int p1, int p2, int p3)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            Pozycja = 0;
        }

        public Trojkat(int p1, int p2, int p3, int p, int numerWielokata)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            Pozycja = p;
            NumerWielokata = numerWielokata;
        }

        public int P1 { get; set; }
        public int P2 { get; set; }
        public int P3 { get; set; }
        /// <summary>
        /// pozycja służy tylko i wyłącznie do wygodnego podglądu w trybie GUI aplikacji.
        /// </summary>
        public int Pozycja { get; set; }
        public override string ToString()
        {
            return P1 + ", " + P2 + ", " + P3 + "  -  " + Pozycja;
        }

        public Vector3 Normalna()
        {
            return Geometry.Normalna(P1, P2, P3);
        }
    }

    public static class LineCone
    {
        private static VertexPositionNormalTexture[] output;
        private static short[] indexy;
        private static GraphicsDevice _gd;

        public static void Load(GraphicsDevice gd)
        {
            _gd = gd;
            // Eight line segments: four edges of the base loop through vertices 0 to 3, and four
            // lines from those to vertex 4. So the cone needs exactly five vertices.
            indexy = new short[] { 0, 2, 2, 1, 1, 3, 3, 0, 0, 4, 1, 4, 2, 4, 3, 4 };
            output = new VertexPositionNormalTexture[5];
        }

        public static void Update(Vector3 MSpos, Vector3 MSrot)
        {
            int angle = Input.MyInput.ConeAngle;
            // The cone's tip sits 300 units along the direction. Its height is reduced by the same
            // amount, so the far end stays at ConeHeight from the arm.
            int MSdistance = 300;

            // A zero orientation from a failed read puts the tip exactly at the arm position.
            Vector3 coneVertex = MSpos + MSrot * MSdistance;

            Vector3[] verts = Geometry.CreateCone(coneVertex, MSrot, angle, Constants.ConeHeight - MSdistance);
            // output holds five entries, so CreateCone returning more than five vertices would
            // throw here.
            for (int i = 0; i < verts.Length; i++) output[i] = new VertexPositionNormalTexture(verts[i], Vector3.Zero, Vector2.Zero);
        }

        public static void Draw(Matrix world, Matrix view, Matrix projection)
        {
            // Load must run before Draw. Until then output is null and nothing is drawn.
            if (output != null)
            {
                _gd.DrawUserIndexedPrimitives(PrimitiveType.LineList, output, 0, output.Length, indexy, 0, indexy.Length / 2);
            }
        }
    }
}
