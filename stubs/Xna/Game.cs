// Stand-in for the XNA 4.0 framework (renderer and game loop not rebuilt): the WinForms message loop
// runs Update and Draw about 60 times a second.
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        public TimeSpan TotalGameTime { get; }
        public TimeSpan ElapsedGameTime { get; }
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }
    }

    public class GameWindow
    {
        internal readonly Form Form = new GameForm { ClientSize = new System.Drawing.Size(800, 480) };

        /// <summary>
        /// Mono leaves the window on screen when a VisibleChanged handler hides it while it is being
        /// shown, so it is shown and hidden once more without raising the event.
        /// </summary>
        class GameForm : Form
        {
            bool _quiet;
            protected override void OnVisibleChanged(EventArgs e)
            {
                if (!_quiet) base.OnVisibleChanged(e);
            }
            protected override void SetVisibleCore(bool value)
            {
                base.SetVisibleCore(value);
                if (value && !Visible)
                {
                    _quiet = true;
                    base.SetVisibleCore(true);
                    base.SetVisibleCore(false);
                    _quiet = false;
                }
            }
        }

        public IntPtr Handle => Form.Handle;
    }

    public class Game
    {
        internal GraphicsDeviceManager Manager;
        public GameWindow Window { get; } = new GameWindow();
        public ContentManager Content { get; }
        public GraphicsDevice GraphicsDevice => Manager?.GraphicsDevice;

        /// <summary>
        /// The hidden game window gets its handle here, so subclasses can use it at once.
        /// </summary>
        public Game()
        {
            Content = new ContentManager(this);
            _ = Window.Handle;
        }

        protected virtual void Initialize() => LoadContent();
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Runs until Application.Exit, or the game window or the control shown on is gone;
        /// an exception from Update or Draw ends the loop and is thrown again here.
        /// </summary>
        public void Run()
        {
            Manager.CreateDevice();
            Keyboard.Listen();
            Window.Form.Show();
            Initialize();
            var loop = new ApplicationContext();
            // A thread timer asks for a frame about 60 times a second; the frame runs in the loop.
            var pump = new Control();
            _ = pump.Handle;
            var clock = Stopwatch.StartNew();
            var last = TimeSpan.Zero;
            Exception error = null;
            int asked = 0;
            bool busy = false;
            Action frame = delegate
            {
                asked = 0;
                // A frame asked for during a modal dialog opened by Update waits for the one in progress.
                if (busy) return;
                var target = Control.FromHandle(GraphicsDevice.PresentationParameters.DeviceWindowHandle);
                if (error != null || Window.Form.IsDisposed || target == null || target.IsDisposed)
                {
                    loop.ExitThread();
                    return;
                }
                busy = true;
                try
                {
                    var now = clock.Elapsed;
                    var time = new GameTime(now, now - last);
                    last = now;
                    Update(time);
                    Draw(time);
                    GraphicsDevice.Present();
                }
                catch (Exception e)
                {
                    error = e;
                    loop.ExitThread();
                }
                busy = false;
            };
            System.Threading.TimerCallback ask = delegate
            {
                try
                {
                    if (Interlocked.Exchange(ref asked, 1) == 0) pump.BeginInvoke(frame);
                }
                catch (InvalidOperationException) { } // the pump is gone once Run ends
            };
            using (new System.Threading.Timer(ask, null, 0, 16))
                Application.Run(loop);
            pump.Dispose();
            UnloadContent();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; } = new PresentationParameters();
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public GraphicsDeviceInformation GraphicsDeviceInformation { get; }
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation information) { GraphicsDeviceInformation = information; }
    }

    public class GraphicsDeviceManager
    {
        readonly Game _game;
        FormBorderStyle _border;
        System.Drawing.Rectangle _bounds;
        public GraphicsDevice GraphicsDevice { get; private set; }
        public bool PreferMultiSampling { get; set; }
        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 480;
        bool _fullScreen;
        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public GraphicsDeviceManager(Game game)
        {
            _game = game;
            game.Manager = this;
        }

        /// <summary>
        /// Frames go to the game window unless the PreparingDeviceSettings handler points them elsewhere.
        /// </summary>
        internal void CreateDevice()
        {
            var info = new GraphicsDeviceInformation();
            info.PresentationParameters.DeviceWindowHandle = _game.Window.Handle;
            PreparingDeviceSettings?.Invoke(this, new PreparingDeviceSettingsEventArgs(info));
            GraphicsDevice = new GraphicsDevice(info.PresentationParameters);
            ApplyChanges();
        }

        public void ApplyChanges()
        {
            if (GraphicsDevice == null) return;
            GraphicsDevice.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
            GraphicsDevice.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
            _game.Window.Form.ClientSize = new System.Drawing.Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }

        /// <summary>
        /// The form holding the control that shows the frames goes borderless over the whole screen, and back.
        /// </summary>
        public void ToggleFullScreen()
        {
            var form = Control.FromHandle(GraphicsDevice.PresentationParameters.DeviceWindowHandle)?.FindForm();
            if (form == null) return;
            _fullScreen = !_fullScreen;
            if (_fullScreen)
            {
                _border = form.FormBorderStyle;
                _bounds = form.Bounds;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Bounds = Screen.FromControl(form).Bounds;
            }
            else
            {
                form.FormBorderStyle = _border;
                form.Bounds = _bounds;
            }
        }
    }
}
