using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Rotplucs.Input
{
    public static class CameraInput
    {
        //Pozycja kamery i jej rotacja w modelu
        public static Vector3 cameraPos, cameraRot;

        //Świat zdefiniowany przez kamere , przemnozona macierze obrotu z YawPitchRoll
        public static Matrix worldDefinedByCamera;

        //Kamera w pozycji startowej
        public static void Reset()
        {
            // cameraRot is cleared too, so the rotation speed built up by the keys stops with the
            // reset.
            cameraPos = Constants.StartingCameraPos;
            cameraRot = Vector3.Zero;
            worldDefinedByCamera = Matrix.Identity;
        }

        //Update widoku modelu
        public static void Update()
        {
            if (MyInput.IsResetWidoku()) Reset();
            if (MyInput._CS2 != null)
                UpdateCameraUsingJoystick();
            if (MyInput._3Dx != null)
                UpdateCameraUsing3DMouse();

            // The keys run after the devices, so keyboard changes stack on top of the device
            // readings.
            UpdateCameraUsingKeys();
            UpdateWorld();
        }

        //Ruch kamery zapomocą klawiatury
        private static void UpdateCameraUsingKeys()
        {
            //im większa liczba , tym szybciej sie obraca
            if (MyInput._Keyboard.IsKeyDown(Keys.Up))
                cameraRot.Y -= 0.05f;

            if (MyInput._Keyboard.IsKeyDown(Keys.Down))
                cameraRot.Y += 0.05f;

            if (MyInput._Keyboard.IsKeyDown(Keys.Left))
                cameraRot.X -= 0.05f;

            if (MyInput._Keyboard.IsKeyDown(Keys.Right))
                cameraRot.X += 0.05f;

            if (MyInput._Keyboard.IsKeyDown(Keys.Home))
                cameraRot.Z -= 0.05f;
            
            if (MyInput._Keyboard.IsKeyDown(Keys.End))
                cameraRot.Z += 0.05f;

            if (MyInput._Keyboard.IsKeyDown(Keys.Q))
                cameraPos.Z -= 5f;

            if (MyInput._Keyboard.IsKeyDown(Keys.E))
                cameraPos.Z += 5f;

            if (MyInput._Keyboard.IsKeyDown(Keys.W))
                cameraPos.Y += 5f;

            if (MyInput._Keyboard.IsKeyDown(Keys.S))
                cameraPos.Y -= 5f;

            if (MyInput._Keyboard.IsKeyDown(Keys.A))
                cameraPos.X -= 5f;

            if (MyInput._Keyboard.IsKeyDown(Keys.D))
                cameraPos.X += 5f;

        }

        //Ruch kamery zapomocą 3DMouse
        private static void UpdateCameraUsing3DMouse()
        {
            // The device overwrites cameraRot each frame, while position offsets build up. With a
            // device attached, the keyboard's rotation adds to the device value for that frame
            // only.
            cameraRot = MyInput._3Dx.GetRotationOffset();
            cameraPos -= MyInput._3Dx.GetPositionOffset();
        }

        /// <summary>
        /// Ruch kamery zapomocą joysticka
        /// </summary>
        private static void UpdateCameraUsingJoystick()
        {
            cameraRot = MyInput._CS2.GetRotationOffset();
            cameraPos -= MyInput._CS2.GetPositionOffset();
        }

        //Aktualizuje zmienna worldDefinedByCamera (świat defniowany przez kamere)
        private static void UpdateWorld()
        {
            // The rotation is multiplied in every frame, so cameraRot acts as a per-frame angular
            // velocity. For example, holding Left adds 0.05 to X, and the turn speed keeps growing
            // while the key is held.
            worldDefinedByCamera *= Helper.CreateFromYawPitchRoll(cameraRot);
        }

        //Korekta punktów pochodzących z projektu
        //(gdyż kamera ustawiona jest po to by rysować scene , natomiast potrzebe są wpółrzędne interfejsu)
        public static Vector3 Poprawka(Vector3 mousePosition)
        {

            // The camera offset is added before the inverse world rotation, which maps
            // screen-plane points into model space so picks line up with the model.
            Vector3 x = new Vector3(cameraPos.X, cameraPos.Y, cameraPos.Z);
            x = x + mousePosition;
            x = Vector3.Transform(x, Matrix.Invert(worldDefinedByCamera));

            return x;
        }

        //Zwraca wektor w którym kierują się osie kamery
        public static Vector3 rotationVector()
        {
            // This is the camera's forward axis (−Z) expressed in model coordinates, found through
            // the inverse of the accumulated rotation.
            return Vector3.Transform(Vector3.Forward, Matrix.Invert(worldDefinedByCamera));
        }
    }
}
