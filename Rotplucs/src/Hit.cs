using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    /// <summary>
    /// Cone digging works on shared static state, so only one HitSurface call may run at a time and
    /// every call rebuilds that state before use.
    /// </summary>
    static class Hit
    {
        static PolyShape pS;
        static Dictionary<int,Wielokat> WielokatyBoczne; // niewidoczne, do których tworzymy polygon, reszta jest bez
        static Dictionary<int,Wielokat> KrawedzieZle; // zużyte krawędzie trójkątów licząc od wielokątów
        static List<int> trojkatyDoUsuniecia; 
        static List<PunktNaKrawedzi> PodzieloneKrawedzie;
        static List<Krawedz> krawedzieBoczne;
        static List<Krawedz> krawedzieUciete;

        /// <summary>
        /// Główna funkcja, odpowiadająca za kopanie bryły
        /// </summary>
        /// <param name="polyShape">Bryła, w której grzebiemy</param>
        /// <param name="from">Wierzchołek stożka</param>
        /// <param name="to">Punkt kliknięcia myszy</param>
        public static void HitSurface(PolyShape polyShape, Vector3 from, Vector3 to)
        {
            // Every helper below reads this field, so it must be set before any vertex is added or
            // traced.
            pS = polyShape;
            int klik,n1,n2,n3,n4;
            Vector3 rot = Input.MyInput.Get3DRot(); //odwrócenie kameraWidok by uzyskać wektor 3D w skierowany w stronę wskaźnika
            int angle = Input.MyInput.ConeAngle;
            Vector3 wierzcholek = to; 
            int wysokosc = Constants.ConeHeight;

            // liczymy wszystko
            Vector3[] cone = Geometry.CreateCone(wierzcholek, rot, angle, wysokosc);

            // cone[4] becomes the click point and the four others the base corners; the rays and
            // the four side planes are all built from these indices.
            klik = Geometry.AddVertex(cone[4]);
            n1 = Geometry.AddVertex(cone[0]);
            n2 = Geometry.AddVertex(cone[1]);
            n3 = Geometry.AddVertex(cone[2]);
            n4 = Geometry.AddVertex(cone[3]);

            // od punktu kliknięcia do 4 pukntów na podstawie stożka
            Ray ray1 = RayTrace.Trace(pS.VerticesPos(klik), pS.VerticesPos(n1), klik, pS);
            Ray ray2 = RayTrace.Trace(pS.VerticesPos(klik), pS.VerticesPos(n2), klik, pS);
            Ray ray3 = RayTrace.Trace(pS.VerticesPos(klik), pS.VerticesPos(n3), klik, pS);
            Ray ray4 = RayTrace.Trace(pS.VerticesPos(klik), pS.VerticesPos(n4), klik, pS);

            // These collections are filled by CreateAllPoints during the four UtworzScianeStozka
            // calls, so they must be reset before those calls.
            WielokatyBoczne = new Dictionary<int, Wielokat>();
            trojkatyDoUsuniecia = new List<int>();
            KrawedzieZle = new Dictionary<int, Wielokat>();

            List<int> do_usuniecia = new List<int>();

            List<Wielokat> do_dodania = new List<Wielokat>();
            do_dodania.Add(UtworzScianeStozka(klik, n1, n3, ray1, ray3));
            do_dodania.Add(UtworzScianeStozka(klik, n3, n2, ray3, ray2));
            do_dodania.Add(UtworzScianeStozka(klik, n2, n4, ray2, ray4));
            do_dodania.Add(UtworzScianeStozka(klik, n4, n1, ray4, ray1));


            // Removing triangles from the highest index down keeps the lower indices still in the
            // list valid.
            trojkatyDoUsuniecia.Sort(delegate(int x, int y) { return y.CompareTo(x); });  // trójkąty sortujemy względem id stąd malejąco
            foreach(int usuwanko in trojkatyDoUsuniecia)
            {
                Geometry.RemoveTriangle(usuwanko, true);
            }

            // Aby usunąć wierzchołki na zewnątrz stożka, liczymy odległość od kolejnej ściany stożka

            int i;
            float o1, o2, o3, o4;
            for (i = 0; i < pS.verticesCount();i++ )
            {
                // A vertex counts as inside the cone only when it lies on the positive side of all
                // four side planes; a vertex exactly on a plane (distance 0) is kept.
                o1 = Geometry.OdlegloscPktDoPla(pS.VerticesPos(i), new Plaszczyzna(pS.VerticesPos(klik), pS.VerticesPos(n1), pS.VerticesPos(n3), wierzcholek));
                o2 = Geometry.OdlegloscPktDoPla(pS.VerticesPos(i), new Plaszczyzna(pS.VerticesPos(klik), pS.VerticesPos(n3), pS.VerticesPos(n2), wierzcholek));
                o3 = Geometry.OdlegloscPktDoPla(pS.VerticesPos(i), new Plaszczyzna(pS.VerticesPos(klik), pS.VerticesPos(n2), pS.VerticesPos(n4), wierzcholek));
                o4 = Geometry.OdlegloscPktDoPla(pS.VerticesPos(i), new Plaszczyzna(pS.VerticesPos(klik), pS.VerticesPos(n4), pS.VerticesPos(n1), wierzcholek));

                if (o1 > 0 && o2 > 0 && o3 > 0 && o4 > 0)
                    do_usuniecia.Add(i);
            }
            // Z wielokątów bocznych usuwamy krawędzie uciętych trójkątów
            
            foreach (KeyValuePair<int, Wielokat> wielo in WielokatyBoczne)
            {
                // przejście po krawędziach trójkąta 
                // ewentualne usunięcie
                foreach (Krawedz k in KrawedzieZle[wielo.Key].Krawedzie)
                {
                    // Edges match only in the same direction; a reversed edge (P2, P1) is not
                    // removed.
                    Krawedz el = wielo.Value.Krawedzie.Find(x => x.P1 == k.P1 && x.P2 == k.P2);
                    if (el != null)
                        wielo.Value.Krawedzie.Remove(el);
              
                }
            }
            // Vertices are removed only after the edge cleanup, because that cleanup still
            // compares vertex indices in their current numbering.
            foreach (int usuwajka in do_usuniecia)
            {
                Geometry.RemoveVertex(usuwajka);
            }

            // na koniec tworzenie wielokatów
            Polygons.CreateAll(do_dodania, WielokatyBoczne, pS);
        }

        /// <summary>
        /// W zasadzie wyrzucone tutaj z geometrii, Stworzenie wielokąta z punktów trójkąta i pary promieni
        /// </summary>
        /// <param name="nowy">Punkt kliknięcia, z którego wychodzi ściana stożka</param>
        /// <param name="nowyA">Pozostałe punkty trójkąta, aby wyznaczyć kierunek normalnej i krawędzie trójkąta</param>
        /// <param name="nowyB">Pozostałe punkty trójkąta</param>
        /// <param name="rayA">Promień powstały z punktu kliknięcia i aby wyznaczyć punkty na powstałym trójkącie i powstałej płaszczyźnie</param>
        /// <param name="rayB">Drugi promień</param>
        static Wielokat UtworzScianeStozka(int nowy,int nowyA,int nowyB,Ray rayA,Ray rayB)
        {
            // The plane of a cone side goes through the click point with the normal of the click
            // point and two base corners.
            return new Wielokat(new Plaszczyzna(Geometry.Normalna(nowy, nowyA, nowyB), pS.VerticesPos(nowy)))
            { 
                // Scaling the side directions by 10000 makes a very large triangle, so the cone
                // side crosses the whole model and not only the part inside the cone height.
                Krawedzie = CreateAllPoints(new Trojkat(nowy,
                        Geometry.AddVertex(pS.VerticesPos(nowy) + (pS.VerticesPos(nowyA) - pS.VerticesPos(nowy)) * 10000),
                        Geometry.AddVertex(pS.VerticesPos(nowy) + (pS.VerticesPos(nowyB) - pS.VerticesPos(nowy)) * 10000)),
                    rayA, rayB)
            };
        }

        /// <summary>
        /// Funkcja znajduje punkt na krawędzi w stożku lub tworzy nowy, trzyma punkty widoczne i niewidoczne osobno
        /// </summary>
        /// <param name="p1">Pierwszy wierzchołek krawędzi</param>
        /// <param name="p2">Drugi wierzchołek krawędzi</param>
        /// <param name="visibility">Flaga dla bocznych figur</param>
        /// <param name="t">Stożek</param>
        static int ZnajdzPunktNaKrawedzi(int p1, int p2, bool visibility,Trojkat t)
        {
            // An edge is looked up in either direction, so the two triangles sharing it get the
            // same split point.
            PunktNaKrawedzi find = PodzieloneKrawedzie.Find(x => (x.V1) == p1 && x.V2 == p2 || x.V1 == p2 && x.V2 == p1);
            int p;
            Vector3 v;
            if (find == null)
            {
                v = Geometry.WhereLineIntersectTriangle(pS.VerticesPos(p1), pS.VerticesPos(p2), t);
                // Both offsets on the same side means the intersection lies outside the segment,
                // so the edge is not cut.
                if (Geometry.SameSide(v - pS.VerticesPos(p1), v - pS.VerticesPos(p2)))
                {
                    v = Vector3.Zero;
                }
                // Vector3.Zero is used as the marker for no cut, so a real crossing at the origin
                // is treated as no cut too.
                if ( v != Vector3.Zero)
                {
                   if (visibility)
                   {
                       p = Geometry.AddVertex(v);
                   } else p = pS.GetNewVirtualVertexNumber();
                    PodzieloneKrawedzie.Add(new PunktNaKrawedzi(p1, p2,p));
                }
                else p = -1;
           }
            else p = find.Point;
            return p;
        }

        /// <summary>
        ///  Funkcja dzieli wszystkie trójkąty, na zbiorniku względem stożka i promieni od klika
        /// </summary>
        /// <param name="trojkat">Stożek, którym przecinany jest element</param>
        /// <param name="rayA">Pierwszy promień - do przypisania wielokąta do promienia</param>
        /// <param name="rayB">Drugi promień - j/w</param>
        static List<Krawedz> CreateAllPoints(Trojkat trojkat,Ray rayA,Ray rayB)
        {
            // The cache of split edges is reset for each cone side, so two sides never share a
            // split point.
            PodzieloneKrawedzie = new List<PunktNaKrawedzi>();
            List<Krawedz> points = new List<Krawedz>();
            bool areTwoPoints;
            Krawedz edgeTemp;
            int i, pA, pB, pC,numOfPolygon;
            List<int> trianglePoints;
            for (i = 0; i < pS.indicesCount(); i += 3)
            {
                krawedzieBoczne = new List<Krawedz>();
                krawedzieUciete = new List<Krawedz>();
                areTwoPoints = false;
                edgeTemp = new Krawedz(-1, -1);
                pA = pS.Triangles(i);
                pB = pS.Triangles(i+1);
                pC = pS.Triangles(i+2);


                trianglePoints = new List<int>();
                
                // dodajemy punkty
                DodajOdpowiednieKrawedzie(pA, pB, trojkat, ref trianglePoints);
                DodajOdpowiednieKrawedzie(pB, pC, trojkat, ref trianglePoints);
                DodajOdpowiednieKrawedzie(pC, pA, trojkat, ref trianglePoints);
                
                // Two cut points inside the triangle give the new edge directly.
                if (trianglePoints.Count == 2)
                {
                    areTwoPoints = true;
                    edgeTemp = new Krawedz(trianglePoints[0], trianglePoints[1]);
                }
                // tutaj dodajemy normalne krawędzie, z promieni
                else if (trianglePoints.Count == 1)
                {
                    int nowyPunkt = -1;
                    areTwoPoints = true;
                    // With one cut point, the other end of the edge is where a ray of this side
                    // passes through the triangle; without it the triangle is skipped.
                    if (rayA != null && rayA.PunktyNaTrojkatach.ContainsKey(i)) nowyPunkt = rayA.PunktyNaTrojkatach[i];
                    else if (rayB != null && rayB.PunktyNaTrojkatach.ContainsKey(i)) nowyPunkt = rayB.PunktyNaTrojkatach[i];
                    else areTwoPoints = false;
                    edgeTemp = new Krawedz(trianglePoints[0], nowyPunkt);
                }
                // tutaj dodajemy krawędź wychodzącą z promieni przez trójkąt
                else
                {
                    int ray1 = -1;
                    int ray2 = -1;
                    if (rayA != null && rayA.PunktyNaTrojkatach.ContainsKey(i)) ray1 = rayA.PunktyNaTrojkatach[i];
                    if (rayB != null && rayB.PunktyNaTrojkatach.ContainsKey(i)) ray2 = rayB.PunktyNaTrojkatach[i];
                    // With no cut points the triangle is used only when both rays of this side
                    // pass through it.
                    if (ray1 >= 0 && ray2 >= 0) areTwoPoints = true;
                    edgeTemp = new Krawedz(ray1, ray2);
                }
                if (areTwoPoints)
                {
                    points.Add(edgeTemp);
                    numOfPolygon = pS.getPolyNumberFromTriangle(i);
                    if (!WielokatyBoczne.ContainsKey(numOfPolygon))
                    {
                        // WielokatyBoczne and KrawedzieZle are created together and under the same
                        // key, because HitSurface reads both by that key.
                        WielokatyBoczne[numOfPolygon] = new Wielokat(new Plaszczyzna(Geometry.Normalna(pA,pB,pC),pS.VerticesPos(pA)));
                        KrawedzieZle[numOfPolygon] = new Wielokat(new Plaszczyzna(Geometry.Normalna(pA,pB,pC),pS.VerticesPos(pA)));
                    }
                    WielokatyBoczne[numOfPolygon].Krawedzie.Add(edgeTemp);
                    foreach (Krawedz k in krawedzieBoczne)
                    {
                        if (!WielokatyBoczne[numOfPolygon].Krawedzie.Exists(x => x.P1 == k.P1 && x.P2 == k.P2))
                            WielokatyBoczne[numOfPolygon].Krawedzie.Add(k);
                    }
                    foreach (Krawedz k in krawedzieUciete)
                    {
                        if (!KrawedzieZle[numOfPolygon].Krawedzie.Exists(x => x.P1 == k.P1 && x.P2 == k.P2))
                            KrawedzieZle[numOfPolygon].Krawedzie.Add(k);
                    }
                    // A triangle cut by more than one cone side is listed for removal only once.
                    if (!trojkatyDoUsuniecia.Exists(x => x == i))
                        trojkatyDoUsuniecia.Add(i); // taki trójkąt do usunięcia
                }
            }
            // The edges collected along the rays close the new polygon of this cone side.
            if (rayA != null) points.AddRange(rayA.Krawedzie);
            if (rayB != null) points.AddRange(rayB.Krawedzie);
            return points;
        }

        /// <summary>
        /// Ta funkcja dodaje nowe lub stare punkty powstałe z pocięcia kilkerem
        /// </summary>
        static void DodajOdpowiednieKrawedzie(int pA, int pB, Trojkat trojkat,ref List<int> vertices)
        {
            // The edge is checked for a cut, and a cut edge is split at the cone surface with the
            // kept part added.
            bool isVisible = pS.IsVisibleEdge(pA, pB);
            int punkt = ZnajdzPunktNaKrawedzi(pA, pB, isVisible, trojkat);
            if (punkt != -1)
            {
                vertices.Add(punkt);
                // The half of the cut edge that is kept is chosen by the side of the cone normal
                // that pA is on.
                if (Geometry.SameSide(trojkat.Normalna(), pS.VerticesPos(trojkat.P1) - pS.VerticesPos(pA)))
                    NowaKrawedz(pB, punkt, isVisible); // dodaje nową krawędz zgodnie z normalna
                else
                    NowaKrawedz(pA, punkt, isVisible);
                krawedzieUciete.Add(new Krawedz(pA, pB));
            }
            else krawedzieBoczne.Add(new Krawedz(pA, pB));
        }

        /// <summary>
        /// tutaj dodajemy nową krawędź do wielokąta
        /// </summary>
        /// <param name="p1">Punkt 1</param>
        /// <param name="p2">punkt 2</param>
        /// <param name="visible">Flaga widoczności krawędzi</param>
        static void NowaKrawedz(int p1, int p2, bool visible)
        {
                if (visible)
                    krawedzieBoczne.Add(new Krawedz(p1, p2));
                else
                    pS.AddInvisible(p1, p2); // Wielokąty
        }
    }
}
