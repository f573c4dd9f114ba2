/*
 * Runs the sculpting program on top of SimpleXNAGame: LoadContent creates the shape and loads the
 * drawing helpers, Update hands this frame's input to the shape and the cone, and Draw renders the
 * shape, lines, cone, cursor and counters in that order. The world, view and projection matrices
 * come from the base class.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Rotplucs.Input;

namespace Rotplucs
{
    //Program rzezbiarski
    public class SculptorGame : SimpleXNAGame
    {
        //Bootowanie do okna
        public SculptorGame()
            : base()
        {
        }

        //Bootowanie na kanwie
        public SculptorGame(IntPtr drawSurface) : base(drawSurface){}

        //Rzezba
        private PolyShape PolyShape { get; set; }

        //Ladowanie zasobow
        protected override void LoadContent()
        {
            base.LoadContent();
            // The constructor has to run before PolyShape.Load, since it sets the starting cube's
            // position and size, which Load uses to build the first mesh.
            PolyShape = new PolyShape(GraphicsDevice, Constants.PolyShapeSize, Constants.PolyShapePos);   
            TextOnScreen.Load(LoadText("Courier New"), GraphicsDevice);
            LineMove.Load(GraphicsDevice);
            MouseCursor.Load(LoadGraphic("kursor"), GraphicsDevice);
            LineCone.Load(GraphicsDevice);
            PolyShape.Load(PerlinNoise.Generate(GraphicsDevice), LoadShader("SimpleColor"));
        }


        //Update programu
        protected override void Update(GameTime gameTime)
        {
            // base.Update polls the input first, so the shape edits use this frame's input and the
            // same frame's state gets drawn.
            base.Update(gameTime);
            OtherInput.Update(PolyShape);
            LineCone.Update(MyInput.Get3DPos(), MyInput.Get3DRot());
        }

        //Rysowanie w programie
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DimGray);
            // Both states are reset each frame because the sprite batches drawn at the end change
            // them, while the 3D shape needs opaque, depth-tested drawing.
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
           
            if (Error.Exit) return;
            //rysowanie rzezby
            PolyShape.Draw(_world, _view, _projection);
            LineMove.Draw(_world, _view, _projection);
            LineCone.Draw(_world, _view, _projection);


            MouseCursor.Draw();
            //rysowanie tekstu
            TextOnScreen.Draw(PolyShape.TrianglesCount, PolyShape.VerticesCount, PolyShape.PolygonCount);
            TextOnScreen.DrawDebug();
            base.Draw(gameTime);
        }
    }
}
