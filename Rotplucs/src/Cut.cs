using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    /// <summary>
    /// Plane cutting works on shared static state, so only one MakeACut call may run at a time.
    /// </summary>
    static class Cut
    {
        static List<int> wierzcholkiDoUsuniecia;
        static Wielokat WielokatGlowny; // do przeciętej bryły
        static Plaszczyzna granica; // płaszczyzna cięcia przesunięta o włos na stronę usuwaną
        static public PolyShape pS;
        
        static List<PunktNaKrawedzi> PodzieloneKrawedzie;
        static Dictionary<int, Wielokat> WielokatyBoczne;

        /// <summary>
        /// Funkcja wycinająca odpowiednie fragmenty trójkątów, które wychodzą poza bryłę
        /// </summary>
        /// <param name="polyShape">Bryła, w której będziemy ciąć otwory</param>
        /// <param name="firstClick">Pierwszy wierzchołek płaszczyzny wperspektywie 2D</param>
        /// <param name="secondClick">Drugi wierzchołek płaszczyzny</param>
        /// <param name="point">Dowolny punkt na płaszczyźnie</param>
        public static void MakeACut(PolyShape polyShape, Vector3 firstClick, Vector3 secondClick,Vector3 point)
        {
            pS = polyShape;
            // The cut plane goes through the given point and both clicks; vertices at negative
            // distance from it are removed.
            Plaszczyzna plaszczyznaCiecia = new Plaszczyzna(point, firstClick, secondClick, Vector3.Zero);
            // Vertices lying in the plane within a hair (a cap that an earlier cut along the same
            // stroke left there) stay; the new points are still found on the plane itself.
            granica = new Plaszczyzna(plaszczyznaCiecia.Cross, plaszczyznaCiecia.Point - plaszczyznaCiecia.Cross * 0.01f);
            PodzieloneKrawedzie = new List<PunktNaKrawedzi>();
            List<int> trojkaty = new List<int>();
            wierzcholkiDoUsuniecia = new List<int>();
            float length;
            int j;

            for (int i = 0; i < pS.verticesCount();i++ )
            {
                length = Geometry.OdlegloscPktDoPla(pS.VerticesPos(i), granica);
                if(length < 0)
                {
                    wierzcholkiDoUsuniecia.Add(i);
                    // Scanning every triangle for each removed vertex takes time proportional to
                    // removed vertices times triangles.
                    for(j = 0;j < pS.indicesCount();j+=3)
                    {
                        if (pS.Triangles(j) == i || pS.Triangles(j + 1) == i || pS.Triangles(j + 2) == i)
                        {
                            if (!trojkaty.Exists(x => x == j)) trojkaty.Add(j);
                        }
                    }
                }
            }
            WielokatyBoczne = new Dictionary<int, Wielokat>();
            WielokatGlowny = new Wielokat(plaszczyznaCiecia);
            foreach(int trojkat in trojkaty)
            {
                podzielTrojkat(trojkat, plaszczyznaCiecia);
            }
            // Vertices are removed only after all triangles are split, because the split reads
            // their positions by index.
            foreach (int wierzcholek in wierzcholkiDoUsuniecia)
            {
                Geometry.RemoveVertex(wierzcholek);
            }
            Polygons.CreateAll(WielokatGlowny, WielokatyBoczne,pS);
        }

        /// <summary>
        /// Funkcja dzieli pojedyńczy trójkątym płaszczyzną
        /// </summary>
        /// <param name="trojkat">numer trójkąta do przecięcia</param>
        /// <param name="pla">Płaszczyzna do przecięcia</param>
        static void podzielTrojkat(int trojkat, Plaszczyzna pla)
        {
            // Only a triangle with exactly one vertex on the other side of the plane is split; a
            // negative result skips it.
            int pojedynczy = Geometry.ZnajdzWierzcholekPojedynczy(trojkat, granica);
            if (pojedynczy >= 0)
            {
                // The offsets 1 and 2 modulo 3 keep the triangle's vertex order, so p1, p2, p3
                // keep its winding.
                int indeks2 = trojkat + (pojedynczy + 1) % 3;
                int indeks3 = trojkat + (pojedynczy + 2) % 3;
                pojedynczy = trojkat + pojedynczy; // odpowiedni indeks w bufforze

                int p1 = pS.Triangles(pojedynczy); // jeden wierzchołek nad płaszczyzną
                int p2 = pS.Triangles(indeks2); // dwa pod płaszczyzną
                int p3 = pS.Triangles(indeks3);

                bool isVisibleP1P2 = pS.IsVisibleEdge(p1, p2);
                bool isVisibleP1P3 = pS.IsVisibleEdge(p1, p3);

                int numOfPolygon = pS.getPolyNumberFromTriangle(trojkat);

                int newP2 = ZnajdzPunktNaKrawedzi(p1, p2,isVisibleP1P2,pla);
                int newP3 = ZnajdzPunktNaKrawedzi(p1, p3,isVisibleP1P3,pla);

                // The cut segment is added both to the new cap polygon and to the side polygon it
                // came from.
                WielokatGlowny.Krawedzie.Add(new Krawedz(newP2, newP3));
                if (!WielokatyBoczne.ContainsKey(numOfPolygon)) 
                    WielokatyBoczne[numOfPolygon] = new Wielokat(new Plaszczyzna(Geometry.Normalna(p1, p2, p3), pS.VerticesPos(p1))); // nowy wielokąt
                WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(newP2, newP3));
                // When p1 is removed the side keeps p2, p3 and the two cut points; otherwise it
                // keeps p1 and the two cut points.
                if(IsWierzcholekDoUsuniecia(p1))
                {
                    if (isVisibleP1P2) WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(p2, newP2));
                    else pS.AddInvisible(p2, newP2);
                    if (isVisibleP1P3) WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(p3, newP3));
                    else pS.AddInvisible(p3, newP3);
                    WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(p2, p3));
                }
                else
                {
                    if (isVisibleP1P2) WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(p1, newP2));
                    if (isVisibleP1P3) WielokatyBoczne[numOfPolygon].Krawedzie.Add(new Krawedz(p1, newP3));
                }
            }
        }
        static bool IsWierzcholekDoUsuniecia(int p0)
        {
            foreach(int i in wierzcholkiDoUsuniecia)
            {
                if (i == p0) return true;
            }
            return false;
        }
        /// <summary>
        /// Znajduje właściwy punkt na krawędzi wyznaczanej płaszczyzną.
        /// Lista punktów widocznych i niewidocznych jest od siebie oddzielna
        /// </summary>
        /// <param name="pojedynczy">Pojedynczy wierzchłek nad płaszczyzną</param>
        /// <param name="podwojny"> Dwa wiercholki pod płaszczyzną</param>
        /// <param name="visibility">Widoczność krawędzi pojedynczy - podwójny</param>
        /// <param name="p">Wyznaczoną płaszczyzna</param>
        /// <returns>Indeks punktu odcinka</returns>
        static int ZnajdzPunktNaKrawedzi(int pojedynczy, int podwojny, bool visibility, Plaszczyzna p)
        {
            // An edge is looked up in either direction, so neighbouring triangles share one cut
            // point.
            PunktNaKrawedzi x = PodzieloneKrawedzie.Find(a => (a.V1) == pojedynczy && a.V2 == podwojny || a.V1 == podwojny && a.V2 == pojedynczy);
            int result;
            if (x == null)
            {
                if (visibility)
                {
                    Vector3 f = ZnajdzPunktNaProstej(pojedynczy, podwojny, p);
                    result = Geometry.AddVertex(f);
                }
                else
                    result = pS.GetNewVirtualVertexNumber();
                PodzieloneKrawedzie.Add(new PunktNaKrawedzi(pojedynczy, podwojny, result));
            }
            else result = x.Point;
            return result;
        }

        /// <summary>
        /// Wyznaczenie właściwego punktu krawędzi przy pomocy funkcji Geometry ...
        /// </summary>
        /// <param name="p1">Pojedynczy wierzchołek nad płaszczyzną</param>
        /// <param name="p2">Dwa wierzchołki pod płaszczyzną</param>
        /// <param name="pla">Odpowiednia płaszczyzna</param>
        static Vector3 ZnajdzPunktNaProstej(int p1,int p2,Plaszczyzna pla)
        {
            Vector3 first = pS.VerticesPos(p1);
            Vector3 second = pS.VerticesPos(p2);
            Vector3 w = Geometry.WhereLineIntersectsSurface(first,second,pla);
            // A kept vertex within the hair behind the plane puts the crossing off the edge, past
            // that vertex; granica always crosses the edge.
            return Vector3.Dot(w - first, w - second) > 0 ? Geometry.WhereLineIntersectsSurface(first, second, granica) : w;
        }
    }
}
