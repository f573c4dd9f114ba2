/*
 * Groups the triangles and hidden edges that make up one polygon, along with its outline as a list
 * of vertex indices. Delete only marks the polygon, and AddToPolyShape then skips it, so its
 * triangles and invisible edges are no longer emitted. GetNowyObrysZwewnetrznym merges an inner
 * outline into this one through a bridge edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Rotplucs
{
    public class PolygonOfTriangles
    {
        List<Trojkat> trojkaty;
        List<Krawedz> krawedzieNiewidoczne;
        List<int> obrys;
        bool isExists;
        public Krawedz lacznikWewZew;

        public PolygonOfTriangles()
        {
            isExists = true;
            trojkaty = new List<Trojkat>();
            krawedzieNiewidoczne = new List<Krawedz>();
        }

        /// <summary>
        /// Tworzy każdy inny wielokąt w poza bryle początkowej
        /// </summary>
        /// <param name="krawedziowaPostac">Wielokąt w reprezentacji krawedziowej (krotki)</param>
        public PolygonOfTriangles(List<int> krawedziowaPostac)
            : this()
        {
            // Copies the list, so later edits to the outline do not touch the caller's list.
            this.obrys = krawedziowaPostac.GetRange(0, krawedziowaPostac.Count);
        }

        public List<int> getObrys()
        {
            return obrys;
        }

        internal void AddTrojkat(Trojkat t)
        {
            trojkaty.Add(t);
        }

        internal void AddKrawedz(Krawedz krawedz)
        {
            krawedzieNiewidoczne.Add(krawedz);
        }

        public void Delete()
        {
            isExists = false;
        }

        internal void AddToPolyShape(int numerWielokata, PolyShape pS)
        {
            if(isExists)
            {
                foreach (Trojkat t in trojkaty)
                    Geometry.AddTriangle(numerWielokata, t);
                foreach (Krawedz k in krawedzieNiewidoczne)
                    pS.AddInvisible(k);
            }
        }

        internal int GetPunkt()
        {
            // Throws if no triangle has been added.
            return trojkaty[0].P1;
        }

        internal bool IsWielokatZawieraPunkt(Vector3 punkt)
        {
            foreach (Trojkat t in trojkaty)
                if (Geometry.IsPointInTriangle(punkt, t)) return true;
            return false;
        }

        internal List<int> GetNowyObrysZwewnetrznym(PolygonOfTriangles pot)
        {
            List<int> obrysDoWykencia = pot.getObrys();
            float odleglosc = 100000;
            int minZewnatrz=0, minWewnatrz=0;
            // Brute-force search over all vertex pairs for the closest outer/inner pair; if no
            // pair is closer than 100000, both indices stay 0.
            for (int i = 0; i < this.obrys.Count; i++)
            {
                for (int j = 0; j < obrysDoWykencia.Count; j++)
                {
                    float tOdleglosc = Geometry.OdlegloscPomiedzy(this.obrys[i], obrysDoWykencia[j]);
                    if (tOdleglosc < odleglosc)
                    {
                        odleglosc = tOdleglosc;
                        minZewnatrz = i;
                        minWewnatrz = j;
                    }
                }
            }

            // Rotates the inner outline, which is the other polygon's own list and is changed in
            // place, then reverses and closes it; inner [a,b,c,d] with b closest becomes
            // [b,a,d,c,b].
            List<int> temp = obrysDoWykencia.GetRange(0, minWewnatrz + 1);
            obrysDoWykencia.RemoveRange(0, minWewnatrz + 1);
            obrysDoWykencia.AddRange(temp);
            obrysDoWykencia.Reverse();
            obrysDoWykencia.Add(obrysDoWykencia[0]);

            this.lacznikWewZew = new Krawedz(obrysDoWykencia[0], this.obrys[minZewnatrz]);
            // Duplicating the outer vertex makes the path leave and return through it: outer
            // [p,q,r] with q closest becomes [p,q,b,a,d,c,b,q,r].
            this.obrys.Insert(minZewnatrz, this.obrys[minZewnatrz]);
            this.obrys.InsertRange(minZewnatrz + 1, obrysDoWykencia);

            return this.obrys;
        }
    }
}
