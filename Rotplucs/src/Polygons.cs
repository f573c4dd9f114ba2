using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    /// <summary>
    /// Odbudowa scian po cieciu lub kopaniu: krawedzie kazdego wielokata lacza sie w obrysy, obrysy
    /// dziela sie na trojkaty w swojej plaszczyznie i wchodza do bryly jako nowe wielokaty.
    /// </summary>
    static class Polygons
    {
        public static void CreateAll(Wielokat glowny, Dictionary<int, Wielokat> boczne, PolyShape pS)
        {
            CreateAll(new List<Wielokat> { glowny }, boczne, pS);
        }

        public static void CreateAll(List<Wielokat> nowe, Dictionary<int, Wielokat> boczne, PolyShape pS)
        {
            // Wielokaty jednej plaszczyzny (np. czesci sciany, ktore dzieli niewidoczna krawedz) lacza sie
            // w jeden, bo punkt ciecia tej krawedzi jest wirtualny.
            List<Wielokat> plaszczyzny = new List<Wielokat>();
            foreach (Wielokat w in nowe.Concat(boczne.Values))
            {
                Wielokat taSama = plaszczyzny.Find(x => Vector3.Dot(x.Plaszcz.Cross, w.Plaszcz.Cross) > 0.9999f
                    && System.Math.Abs(Geometry.OdlegloscPktDoPla(w.Plaszcz.Point, x.Plaszcz)) < 0.01f);
                if (taSama != null) taSama.Krawedzie.AddRange(w.Krawedzie);
                else plaszczyzny.Add(new Wielokat(w.Plaszcz) { Krawedzie = new List<Krawedz>(w.Krawedzie) });
            }
            foreach (Wielokat w in plaszczyzny)
                foreach (PolygonOfTriangles wielokat in Stworz(w))
                    wielokat.AddToPolyShape(pS.GetNewPolygon(), pS);
        }

        /// <summary>
        /// Wielokaty jednej plaszczyzny; obrys lezacy w innym obrysie jest jego dziura i zostaje do niego dolaczony.
        /// </summary>
        static List<PolygonOfTriangles> Stworz(Wielokat w)
        {
            Plaszczyzna p = w.Plaszcz;
            List<PolygonOfTriangles> wielokaty = Obrysy(PolaczWirtualne(w.Krawedzie), p).Select(o => Triangulacja(o, p)).ToList();
            for (int j = wielokaty.Count - 1; j >= 0; j--)
            {
                PolygonOfTriangles dziura = wielokaty[j];
                // Wierzcholek na brzegu trojkata nie lezy w nim, wiec dziura dotykajaca obrysu tez jest dziura.
                int i = wielokaty.FindIndex(z => z != dziura && dziura.getObrys().Any(v => z.IsWielokatZawieraPunkt(Geometry.Rzutowanie(v, p))));
                if (i < 0) continue;
                PolygonOfTriangles zewnetrzny = wielokaty[i];
                // Dziura dotykajaca obrysu ma lacznik zerowej dlugosci: powtorzony wierzcholek odpada.
                List<int> obrys = zewnetrzny.GetNowyObrysZwewnetrznym(dziura);
                wielokaty[i] = Triangulacja(obrys.Where((v, k) => v != obrys[(k + 1) % obrys.Count]).ToList(), p);
                wielokaty[i].AddKrawedz(zewnetrzny.lacznikWewZew);
                zewnetrzny.Delete();
                dziura.Delete();
                wielokaty.RemoveAt(j);
            }
            return wielokaty;
        }

        /// <summary>
        /// Dwie krawedzie schodzace sie w wirtualnym wierzcholku (punkt ciecia na niewidocznej krawedzi)
        /// sa jedna prosta krawedzia miedzy ich drugimi koncami.
        /// </summary>
        static List<Krawedz> PolaczWirtualne(List<Krawedz> krawedzie)
        {
            // Krawedz podana dwa razy jest wspolna dwom polaczonym wielokatom, wiec lezy wewnatrz i odpada.
            List<Krawedz> wynik = krawedzie.GroupBy(k => new Krawedz(System.Math.Min(k.P1, k.P2), System.Math.Max(k.P1, k.P2)))
                .Where(g => g.Count() % 2 == 1).Select(g => g.Key).ToList();
            foreach (int v in krawedzie.SelectMany(k => new[] { k.P1, k.P2 }).Where(x => x < -1).Distinct())
            {
                List<Krawedz> para = wynik.FindAll(k => k.P1 == v || k.P2 == v);
                if (para.Count != 2) continue;
                wynik.Remove(para[0]);
                wynik.Remove(para[1]);
                wynik.Add(new Krawedz(Drugi(para[0], v), Drugi(para[1], v)));
            }
            // Wirtualny wierzcholek bez pary nie lezy na zadnym obrysie.
            return wynik.FindAll(k => k.P1 >= 0 && k.P2 >= 0);
        }

        static int Drugi(Krawedz k, int v)
        {
            return k.P1 == v ? k.P2 : k.P1;
        }

        /// <summary>
        /// Laczy krawedzie w zamkniete obrysy skierowane przeciwnie do zegara wokol Cross; droga, ktora wraca
        /// do swojego wierzcholka, oddaje petle jako obrys, a krawedzie, ktore nie zamykaja obrysu, odpadaja.
        /// </summary>
        static List<List<int>> Obrysy(List<Krawedz> krawedzie, Plaszczyzna p)
        {
            List<List<int>> obrysy = new List<List<int>>();
            List<Krawedz> wolne = new List<Krawedz>(krawedzie);
            List<int> droga = new List<int>();
            while (wolne.Count > 0)
            {
                if (droga.Count == 0) droga.Add(wolne[0].P1);
                int ostatni = droga[droga.Count - 1];
                Krawedz k = wolne.Find(x => x.P1 == ostatni || x.P2 == ostatni);
                if (k == null)
                {
                    droga.Clear();
                    continue;
                }
                wolne.Remove(k);
                int j = droga.IndexOf(Drugi(k, ostatni));
                if (j < 0)
                {
                    droga.Add(Drugi(k, ostatni));
                    continue;
                }
                List<int> obrys = droga.GetRange(j, droga.Count - j);
                droga.RemoveRange(j + 1, droga.Count - j - 1);
                if (obrys.Count < 3) continue;
                // Suma katow skretu zamknietego obrysu to 2pi, ujemna gdy idzie zgodnie z zegarem.
                if (Enumerable.Range(0, obrys.Count).Sum(n => Kat(obrys, n, p)) < 0) obrys.Reverse();
                obrysy.Add(obrys);
            }
            return obrysy;
        }

        /// <summary>
        /// Podzial obrysu na trojkaty obcinaniem uszu; przekatne zostaja niewidocznymi krawedziami.
        /// </summary>
        static PolygonOfTriangles Triangulacja(List<int> obrys, Plaszczyzna p)
        {
            PolygonOfTriangles wielokat = new PolygonOfTriangles(obrys);
            List<int> w = new List<int>(obrys);
            while (w.Count > 3)
            {
                // Gdy liczby nie pozwalaja znalezc pustego ucha, wystarczy wypukly wierzcholek.
                int ucho = Enumerable.Range(0, w.Count).Where(i => IsUcho(w, i, p, true))
                    .Concat(Enumerable.Range(0, w.Count).Where(i => IsUcho(w, i, p, false))).FirstOrDefault();
                int a = w[(ucho + w.Count - 1) % w.Count], c = w[(ucho + 1) % w.Count];
                wielokat.AddTrojkat(new Trojkat(a, w[ucho], c));
                wielokat.AddKrawedz(new Krawedz(a, c));
                w.RemoveAt(ucho);
            }
            wielokat.AddTrojkat(new Trojkat(w[0], w[1], w[2]));
            return wielokat;
        }

        /// <summary>
        /// Wierzcholek jest uchem, gdy obrys skreca w nim w lewo i (gdy pusty) zaden inny wierzcholek
        /// nie lezy w trojkacie z jego sasiadami.
        /// </summary>
        static bool IsUcho(List<int> w, int i, Plaszczyzna p, bool pusty)
        {
            int n = w.Count;
            int a = w[(i + n - 1) % n], b = w[i], c = w[(i + 1) % n];
            if (Kat(w, i, p) < 1e-4f) return false;
            if (!pusty) return true;
            Vector3 pa = Geometry.Rzutowanie(a, p), pb = Geometry.Rzutowanie(b, p), pc = Geometry.Rzutowanie(c, p);
            return !w.Any(v => v != a && v != b && v != c && Geometry.IsPointInTriangle(Geometry.Rzutowanie(v, p), pa, pb, pc));
        }

        // Kat skretu obrysu w wierzcholku i, dodatni gdy skreca w lewo wokol Cross
        static float Kat(List<int> w, int i, Plaszczyzna p)
        {
            int n = w.Count;
            Vector3 a = Geometry.Rzutowanie(w[(i + n - 1) % n], p), b = Geometry.Rzutowanie(w[i], p), c = Geometry.Rzutowanie(w[(i + 1) % n], p);
            return Geometry.SignedAngle(b - a, c - b, p);
        }
    }
}
