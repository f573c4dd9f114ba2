using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rotplucs
{
    public class PolyShape
    {
        //Wielkość i pozycja całego sześcianu
        private readonly Vector3 _size;
        private readonly Vector3 _pos;

        //fundamenty gry
        private readonly GraphicsDevice _gd;
        private Effect _simpleColorEffect;
        private Texture2D _noiseTexture, _noiseGrad, _noisePerm;
        private VertexBuffer _verticesBuffer;
        private IndexBuffer _indicesBuffer;

        //Miejsca po wierzchołkach, wierzchołki
        private List<VertexPositionNormalTexture> vertices;
        private List<ushort> indices;
        private List<int> Polygons;

        int wierzcholkiUsuniete = 0;
        int NumerWirtualnegoWierzcholka = -1;
        //Niewidzialne krawedzie
        HashSet<Krawedz> InvisibleEdges;

        //indeksy wierzcholkow w buforze
        ushort[] I;

        //Numer aktualnego wielokata
        public int polygonCount;

        //Tworzy obszar gry
        public PolyShape(GraphicsDevice gd, Vector3 size, Vector3 pos)
        {
            _size = size;
            _pos = pos;           
            _gd = gd;
            Geometry.Init(this);

            // StartingCube has to get its position and size before LoadCube builds the geometry.
            StartingCube.SetPosAndSize(_pos , _size );
        }

        //Laduje do programu rzezbe
        public void Load(Noise n, Effect shader)
        {
            _simpleColorEffect = shader;
            _noiseTexture = n.texture;
            _noiseGrad = n.grad;
            _noisePerm = n.perm;


            // The effect parameter names must match the SimpleColor shader. A missing name makes
            // Parameters[...] null and SetValue throw.
            _simpleColorEffect.Parameters["tex"].SetValue(_noiseTexture);
            _simpleColorEffect.Parameters["gra"].SetValue(_noiseGrad);
            _simpleColorEffect.Parameters["per"].SetValue(_noisePerm);
            LoadCube();
        }

        //Czyszczenie tablic
        internal void Clear()
        {
            vertices = new List<VertexPositionNormalTexture>();
            indices = new List<ushort>();
            Polygons = new List<int>();
            InvisibleEdges = new HashSet<Krawedz>();
            NumerWirtualnegoWierzcholka = -1;
            EdycjaZmian.EdycjaStart();
        }


        //Tworzy sześcian startowy
        public void LoadCube()
        {
            // Clear also calls EdycjaZmian.EdycjaStart, which ties undo history to the freshly
            // built cube.
            Clear();
            //tworzy wierzcholki
            vertices.AddRange(StartingCube.CreateVertexBuffer());
            //tworzy sciany
            indices.AddRange(StartingCube.CreateIndexBuffer());
            //tworzy poligony
            Polygons.AddRange(StartingCube.CreateCubePolygonList());
            //tworzy niewidzialne krawedzie
            foreach (var e in StartingCube.DodajInvisible())
            {
                InvisibleEdges.Add(e);
            }
            //Numer ostatniego wielokata
            polygonCount = StartingCube.GetPolygonCount();
            SetDataToBuffer();
        }

        //Zwraca numer nowego poligonu
        public int GetNewPolygon()
        {
            // Pre-increments polygonCount, so after LoadCube the first new polygon is
            // GetPolygonCount()+1.
            return polygonCount = polygonCount + 1;
        }

        //Sprawdza czy krawedz o numerach wierzcholkow p1 i p2 jest widzialna
        public bool IsVisibleEdge(int p1, int p2)
        {
            // Edges are stored with the smaller vertex number first, so (5,2) and (2,5) find the
            // same Krawedz.
            if(p1 > p2)
            {
                int x = p1;
                p1 = p2;
                p2 = x;
            }
            if(InvisibleEdges.Contains(new Krawedz(p1,p2)))
                return false;
            return true;
        }

        //Zaznacza niewidzialna krawedz
        public void AddInvisible(int p1, int p2)
        {
            // Same ordering as IsVisibleEdge. Without it a reversed pair would be stored as a
            // separate edge.
            if (p1 > p2)
            {
                int x = p1;
                p1 = p2;
                p2 = x;
            }
            if(!InvisibleEdges.Contains(new Krawedz(p1,p2)))
                InvisibleEdges.Add(new Krawedz(p1, p2));
        }
        //Zaznacza niewidzialna krawedz
        internal void AddInvisible(Krawedz k){
          AddInvisible(k.P1, k.P2);
	}
        //Zwraca numer nowego wirtualnego wierzchołka (umowna nazwa)
        public int GetNewVirtualVertexNumber()
        {
            // Virtual vertex numbers count down from −2 (the start is −1), so they never collide
            // with real indices of 0 or more.
            return NumerWirtualnegoWierzcholka = NumerWirtualnegoWierzcholka - 1; 
        }

        //Ustawia dane do bufora
        private void SetDataToBuffer()
        {
            VertexPositionNormalTexture[] VB = GenerateNormals();
            // With no triangles, the old GPU buffers are kept and Error.NoVertices is reported. A
            // zero-length VertexBuffer would fail to construct.
            if (VB.Length == 0)
            {
                Error.NoVertices();
                return;
            }
            // The previous buffers are released before the new ones replace them.
            _verticesBuffer?.Dispose();
            _indicesBuffer?.Dispose();
            _verticesBuffer = new VertexBuffer(_gd, VertexPositionNormalTexture.VertexDeclaration, VB.Length, BufferUsage.WriteOnly);
            _verticesBuffer.SetData(VB);
            // Sixteen-bit indices limit the expanded buffer to 65536 entries, which is 21845
            // triangles.
            _indicesBuffer = new IndexBuffer(_gd, IndexElementSize.SixteenBits, indices.Count, BufferUsage.WriteOnly);
            _indicesBuffer.SetData(I);
        }

        //Generuje normale
        private VertexPositionNormalTexture[] GenerateNormals()
        {
            // Each triangle gets three vertices of its own, so every face is lit flat and no
            // vertex is shared. The buffer length equals indices.Count, not vertices.Count.
            var VB = new VertexPositionNormalTexture[indices.Count];
            I = new ushort[indices.Count];
            for (int i = 0; i < indices.Count / 3; i++)
            {
                // The face normal is (b−a)×(a−c) for the corners a, b, c. Reversing the winding of
                // a triangle flips its normal.
                Vector3 v1 = vertices[indices[i * 3 + 1]].Position - vertices[indices[i * 3]].Position;
                Vector3 v2 = vertices[indices[i * 3]].Position - vertices[indices[i * 3 + 2]].Position;
                Vector3 normal = Vector3.Cross(v1, v2);   
                // A degenerate triangle with zero area gives a zero cross product, which cannot be
                // normalized to a unit normal.
                normal.Normalize();
		VB[i * 3].Normal = normal;
                VB[i * 3 + 1].Normal = normal;
                VB[i * 3 + 2].Normal = normal;
                VB[i * 3].Position = vertices[indices[i * 3 + 0]].Position;
                VB[i * 3 + 1].Position = vertices[indices[i * 3 + 1]].Position;
                VB[i * 3 + 2].Position = vertices[indices[i * 3 + 2]].Position;

                // The index buffer is sequential (0,1,2,3,...), since the vertices were already
                // expanded per triangle in index order.
                I[i * 3] = (ushort)(i * 3);
                I[i * 3 + 1] = (ushort)(i * 3 + 1);
                I[i * 3 + 2] = (ushort)(i * 3 + 2);
            }
            return VB;
        }

        //Rysuje rzezbe
        public void Draw(Matrix world, Matrix view, Matrix projection)
        {
            _gd.SetVertexBuffer(_verticesBuffer);
            _gd.Indices = _indicesBuffer;
            _simpleColorEffect.Parameters["WVP"].SetValue(world*view*projection);
			
            // kierunek oswietlenia
            Vector3 lightDirection = new Vector3(0, 0, -1);
            // The light is fixed at −Z in view terms. It is moved into model space with the
            // inverse world, so shading follows the camera as the model turns.
            lightDirection = Vector3.Transform(lightDirection, Matrix.Invert(world));
            _simpleColorEffect.Parameters["DiffuseDirection"].SetValue(lightDirection);	

            foreach (var pass in _simpleColorEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // numVertices is indices.Count, as the bound buffer holds one vertex per index.
                _gd.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,indices.Count, 0, indices.Count / 3);
            }
        }

        //przecina powierzchnie wzlen przechodzacy przez dwa punkty
        public void CutSurface(Vector3 firstClick, Vector3 secondClick, Vector3 point)
        {			
            // NowaEdycja runs before the mutation so the edit is recorded as a separate undo step.
            EdycjaZmian.NowaEdycja();
            Cut.MakeACut(this ,firstClick, secondClick, point);
            // Every geometry change must end with SetDataToBuffer, or Draw keeps showing the old
            // GPU buffers.
            SetDataToBuffer();
        }

        //przyciskanie powierzchni wzdluz prostej
        public void HitSurface(Vector3 from, Vector3 to)
        {
            EdycjaZmian.NowaEdycja();
            Hit.HitSurface(this, from, to);
            SetDataToBuffer();
        }

        //Cofa zmiane
        public void CofnijEdycje()
        {
            EdycjaZmian.CofnijEdycje();
            SetDataToBuffer();
        }

        //Przywraca ostatnia cofnieta zmiane
        public void PowtorzEdycje()
        {
            EdycjaZmian.PowtorzEdycje();
            SetDataToBuffer();
        }
        //Zwraca numer wielokata wedlug numeru wierzcholka
        public int getPolyNumberFromTriangle(int i)
        {
            // Polygons holds one entry per triangle, so index i into indices maps to triangle i/3.
            // Inserts and removals in indices and Polygons must stay in step.
            return Polygons[i / 3];
        }

        //Triangles
        public int Triangles(int i)
        {
            return indices[i];
        }

        //VerticesPos
        public Vector3 VerticesPos(int i)
        {
            return vertices[i].Position;
        }

        //Zwraca ilosc triangles
        public int TrianglesCount
        {
            get { return indices.Count/3;}
        }

        //Zwraca ilosc wierzcholkow bez usunietych
        public int VerticesCount 
        {get{return vertices.Count - wierzcholkiUsuniete;}}

        //Zwraca ostatni wielokat
        public int PolygonCount
        {get { return polygonCount; }}

        //Dodaje wierzchołek i zwraca jego numer
        internal int AddVertex(Vector3 punkt)
        {
            VertexPositionNormalTexture v;
            v = new VertexPositionNormalTexture();
            v.Position = punkt;
            vertices.Add(v);
            return vertices.Count - 1;
        }

        //Zwraca ilosc vertexow
        internal int verticesCount()
        {
            return vertices.Count;
        }

        //Zwraca ilosc indeksow
        internal int indicesCount()
        {
            return indices.Count;
        }

        // Usuwa indeks na miejscu i
        internal void RemoveIndicesAt(int p)
        {
            indices.RemoveAt(p);
        }

        //Dodaje indeks / przyporzadkowuje indeks w wierzcholku p
	internal void AddIndices(int p)
    {
        indices.Add((ushort)p);
    }

        //Wirzchołek p został dodany na miejsce start
        internal void InsertIndices(int start , int p)
        {
            indices.Insert(start , (ushort)p);
        }

        //Zwraca numer wierzcholka w pozycji p'
        internal int GetIndices(int p)
        {
            return indices[p];
        }

        //Dodaje punkt do poligonow
        internal void AddPolygons(int numerWielokata)
        {
            Polygons.Add(numerWielokata);
        }

        //Wielokat numerWielokata został dodany na miejsce p
        internal void InsertPolygons(int p, int numerWielokata)
        {
            Polygons.Insert(p , numerWielokata);
        }

        //Usuwa poligony na miejscu p
        internal void RemovePolygonsAt(int p)
        {
            Polygons.RemoveAt(p);
        }

        //Zwraca numer poligonu na miejscu p
        internal int GetPolygons(int p)
        {
            return Polygons[p];
        }

        //Zwraca wszystkie indeksy
        internal List<ushort> GetAllIndices()
        {
            // Returns the live list, not a copy. Callers that change it must rebuild the buffers
            // afterwards.
            return indices;
        }

        //Zwraca wszystkie wierzcholki
        internal List<VertexPositionNormalTexture> GetAllVertices()
        {
            return vertices;
        }

        //Zapisuje rzezbe do pliku oraz ustawia rzezbe w buforze
        internal void Save()
        {
            FileIO.Save(this);
            SetDataToBuffer();
        }

        //Otwiera rzezbe
        internal void Open()
        {
            FileIO.Open(this);
            SetDataToBuffer();
        }
    }
}
