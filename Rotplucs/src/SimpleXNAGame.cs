/*
 * XNA game base that renders either into a native handle supplied by a host or into its own
 * window, and sizes the back buffer from a target width and the display aspect ratio. Each Update
 * polls MyInput, then rebuilds the view from CameraInput's position and takes the world matrix
 * from CameraInput. Draw toggles full screen on a new F press, and helper methods load textures,
 * shaders and fonts through the content manager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Rotplucs.Input;

namespace Rotplucs
{
    public class SimpleXNAGame : Game
    {
        protected readonly GraphicsDeviceManager _graphics;
        protected Matrix _world;
        protected Matrix _view;
        protected Matrix _projection;

        /// <summary>
        /// Native window handle that the device presents into when the host-handle constructor is
        /// used.
        /// </summary>
        private IntPtr drawSurface;
        /// <summary>
        /// Remembers that F was held in the previous Draw, so one press toggles full screen only
        /// once.
        /// </summary>
        private bool fDown = false;

        public SimpleXNAGame(IntPtr drawSurface)
        {
            _graphics = new GraphicsDeviceManager(this)
            {
                PreferMultiSampling = true
            };
            Content.RootDirectory = "Content";
            this.drawSurface = drawSurface;
            // When the device settings are prepared, the device is pointed at the host handle
            // instead of the game's own window.
            _graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
            // XNA's own form stays hidden: whenever it turns visible, Window_VisibleChanged hides
            // it again.
            System.Windows.Forms.Control.FromHandle(this.Window.Handle).VisibleChanged += new System.EventHandler(this.Window_VisibleChanged);
        }

        private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            e.GraphicsDeviceInformation.PresentationParameters.DeviceWindowHandle = drawSurface;
        }

        private void Window_VisibleChanged(object sender, EventArgs e)
        {
            if (System.Windows.Forms.Control.FromHandle(this.Window.Handle).Visible)
            {
                System.Windows.Forms.Control.FromHandle(this.Window.Handle).Visible = false;
            }
        }
        /// <summary>
        /// Without a host handle, the game renders into its own window.
        /// </summary>
        public SimpleXNAGame()
        {
            _graphics = new GraphicsDeviceManager(this)
            {
                PreferMultiSampling = true
            };
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            InitializeResolutionByWidth(Constants.WindowResolution.X);
            base.Initialize();
        }

        /// <summary>
        /// Metoda resoluji oknaz zachowaniem proporcji
        /// </summary>
        /// <param name="width" >Szerokosć docelowa</param>
        private void InitializeResolutionByWidth(int width)
        {
            // For example, width 1280 on a 16:9 display gives 1280 / 1.777 ≈ 720 rows, and on a
            // 16:10 display it gives 800.
            float aspectRatio = GraphicsDevice.DisplayMode.AspectRatio;
            int height = (int)Math.Round(width / aspectRatio);
            _graphics.PreferredBackBufferWidth = width;
            _graphics.PreferredBackBufferHeight = height;
            _graphics.ApplyChanges();

            // The height is written back so other code can read the derived value.
            Constants.WindowResolution.Y = height;
        }

        protected override void LoadContent()
        {
            _world = Matrix.Identity;
            _view = Matrix.CreateLookAt(CameraInput.cameraPos, GetLookAt(), Vector3.Up);
            // Uses a 45° vertical field of view, and geometry closer than 1 unit or beyond 10000
            // units is clipped.
            _projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, GraphicsDevice.Viewport.AspectRatio, 1.0f, 10000.0f);

            MyInput.Load(Window.Handle);
        }

        private Vector3 GetLookAt()
        {
            Vector3 look = CameraInput.cameraPos;
            // The target is 5 units down −Z, so the camera always looks along −Z whatever its
            // position.
            look.Z = look.Z - 5;
            return look;
        }

        internal Texture2D LoadTexture(string fileName)
        {
            return Content.Load<Texture2D>("Textures\\" + fileName);
        }
        internal Texture2D LoadGraphic(string fileName)
        {
            return Content.Load<Texture2D>("Graphics\\" + fileName);
        }
        internal Effect LoadShader(string fileName)
        {
            return Content.Load<Effect>(fileName);
        }
        internal SpriteFont LoadText(string fontName)
        {
            return Content.Load<SpriteFont>(fontName);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            MyInput.Update();

            // Input is polled first, so the view and world matrices use this frame's camera state.
            _view = Matrix.CreateLookAt(CameraInput.cameraPos, GetLookAt(), Vector3.Up);
            _world = CameraInput.worldDefinedByCamera;

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {

            if (MyInput._Keyboard.IsKeyDown(Keys.F))
            {
                if (fDown == false)
                {
                    this._graphics.ToggleFullScreen();
                    fDown = true;
                }

            }
            else
                fDown = false;

            base.Draw(gameTime);
        }
    }
}
