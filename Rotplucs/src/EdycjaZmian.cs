using System.Collections.Generic;

namespace Rotplucs
{
    /// <summary>
    /// Historia edycji rzezby: kazda edycja to lista dodanych i usunietych trojkatow w kolejnosci
    /// zapisu, cofana od konca i powtarzana od poczatku.
    /// </summary>
    static class EdycjaZmian
    {
        class Zmiana
        {
            public bool Dodanie;
            public Trojkat Trojkat;
        }

        static List<List<Zmiana>> edycje = new List<List<Zmiana>>();
        //Ilosc edycji przed miejscem cofania; dalsze edycje czekaja na powtorzenie
        static int aktualna = 0;

        //Czysci historie
        public static void EdycjaStart()
        {
            edycje.Clear();
            aktualna = 0;
        }

        //Otwiera nowa edycje i porzuca edycje cofniete po aktualnej
        public static void NowaEdycja()
        {
            edycje.RemoveRange(aktualna, edycje.Count - aktualna);
            edycje.Add(new List<Zmiana>());
            aktualna++;
        }

        public static void ZapiszDodanie(Trojkat t)
        {
            edycje[aktualna - 1].Add(new Zmiana { Dodanie = true, Trojkat = t });
        }

        public static void ZapiszUsuniecie(Trojkat t)
        {
            edycje[aktualna - 1].Add(new Zmiana { Dodanie = false, Trojkat = t });
        }

        //Cofa ostatnia edycje, jej zmiany od konca
        public static void CofnijEdycje()
        {
            if (aktualna == 0) return;
            aktualna--;
            List<Zmiana> edycja = edycje[aktualna];
            for (int i = edycja.Count - 1; i >= 0; i--)
                Wykonaj(edycja[i].Trojkat, !edycja[i].Dodanie);
        }

        //Powtarza nastepna cofnieta edycje, jej zmiany w kolejnosci zapisu
        public static void PowtorzEdycje()
        {
            if (aktualna == edycje.Count) return;
            foreach (Zmiana z in edycje[aktualna])
                Wykonaj(z.Trojkat, z.Dodanie);
            aktualna++;
        }

        static void Wykonaj(Trojkat t, bool dodanie)
        {
            if (dodanie)
                Geometry.AddTriangleAt(t.NumerWielokata, t.P1, t.P2, t.P3, t.Pozycja);
            else
                Geometry.RemoveTriangle(t.Pozycja, false);
        }
    }
}
