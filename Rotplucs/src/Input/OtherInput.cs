/*
 * Polls the input once per call and turns it into edits of the given PolyShape. Undo and redo use
 * latch flags, so a held key fires once. Cutting builds a stroke while the cut button is held and
 * cuts surface segments along the way. Hitting fires when the hit button is released. Camera is
 * recomputed on every call and passed to both operations.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs.Input
{
    static class OtherInput
    {
        static bool leftButton = false, rightButton = false, cofnij = false, powtorz=false;
        static Vector3 firstClick;
        static Vector3 secondClick;
        public static Vector3 Camera;

        public static void Update(PolyShape PS)
        {

            if (MyInput.IsCofnijEdycje())
            {
                if (!cofnij)
                {
                    cofnij = true;
                    PS.CofnijEdycje();
                }
            }
            else cofnij = false;

            if (MyInput.IsPowtorzEdycje())
            {
                if (!powtorz)
                {
                    powtorz = true;
                    PS.PowtorzEdycje();
                }
            }
            else powtorz = false;
            MouseCursor.Update(MyInput.GetCursorPos());

            Vector3 pos3d = MyInput.Get3DPos();

            // Camera sits 100000 units back from the tip along the rotation vector, e.g. tip
            // (0,0,0) and rotation (0,0,1) give (0,0,-100000).
            Camera = pos3d - MyInput.Get3DRot() * 100000;

            if (MyInput.IsCuttingStart()) // po wciśnięciu lewego przycisku myszki
            {
               if(!leftButton) // jeżeli to jest rozpoczęcie 
               {
                   firstClick = pos3d;
                   leftButton = true;

                   LineMove.NewLine();
               }
               LineMove.AddPoint(pos3d);
               // After every 20 recorded points the segment since the last cut is applied, and the
               // next segment starts where this one ended, so a long stroke cuts in pieces.
               if (LineMove.Count % 20 == 0)
               {
                   secondClick = pos3d;
                   PS.CutSurface(firstClick, secondClick, Camera);
                   firstClick = secondClick;   
               }

               
            }
            else
            {
                if(leftButton) // jeżeli to jest zakończenie 
                {
                    // On release the remaining segment up to the current tip is cut.
                    secondClick = pos3d;
                    PS.CutSurface(firstClick, secondClick, Camera);
                    leftButton = false;
                }
            }

            if (MyInput.IsHittingStart())
            {
                if(!rightButton) rightButton = true;
            }
            else
            {
                if(rightButton)
                {
                    PS.HitSurface(Camera, pos3d);
                    rightButton = false;
                }
            }

            if (MyInput.IsZapisRzezbe())
            {
                PS.Save();
            }

            if (MyInput.IsOdczytRzezbe())
            {
                PS.Open();
            }
            if (MyInput.IsNewPolyShape())
            {
                PS.LoadCube();
            }
        }
    }
}
