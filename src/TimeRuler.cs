using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace JewelryMaster
{
	/// <summary>
	/// Displays a graph in milliseconds from caller's BeginMark to EndMark.
	/// </summary>
	public class TimeRuler : DrawableGameComponent
	{
		/// <summary>
		/// Sizing constants for the profiler; none of them are read by the shown method bodies.
		/// </summary>
		private const int MaxBars			= 8;						// 最大バー数
        private const int MaxSamples		= 256;						// 最大サンプル数
		private const int MaxNestCall		= 32;						// ネスト可能な最大サンプル数
		private const int MaxSampleFrames	= 4;						// サンプル用のフレーム数
		private const int LogSnapDuration	= 120;						// スナップ経過時間
		private const int BarHeight			= 8;						// バーの高さ
		private const int BarPadding		= 2;						// バー間のパディング
		private const int AutoAdjustDelay	= 30;						// 自動調整アクション

		private Vector2 position;					// 表示座標
		private SpriteBatch spriteBatch;

		/// <summary>
		/// Gets or sets a value indicating whether to log overlapping duration.
		/// </summary>
		public bool ShowLog
		{
			// Not read by any of the shown methods.
			get; set;
		}

		/// <summary>
		/// Gets or sets the target sample frames for remembering maximum time frames.
		/// </summary>
		public int TargetSampleFrames
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the position on screen.
		/// </summary>
		public Vector2 Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// Gets or sets the width of bar chart graph.
		/// </summary>
		public int Width
		{
			get; set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeRuler"/> class.
		/// </summary>
		/// <param name="game">The game.</param>
		public TimeRuler(Game game)
			: base(game)
		{
			// Registered as a service so other components can find the ruler by type.
			game.Services.AddService(typeof(TimeRuler), this);
			// A high draw order so it draws after components with lower values.
			DrawOrder = 1500;
		}

        public override void Initialize()
        {
            base.Initialize();
        }

		protected override void LoadContent()
		{
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // This width is overwritten two lines below by the safe-area width.
            Width = (int)(GraphicsDevice.Viewport.Width * 0.8f);
			position = new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Bottom);
			Width = Global.SAFE_AREA.Width;

			base.LoadContent();
		}

		/// <summary>
		/// Signate the boundary of a new frame.
		/// </summary>
		[Conditional("TRACE")]
		public void StartFrame()
		{
		}

		/// <summary>
		/// Starts profiling a named section in the first bar.
		/// </summary>
		[Conditional("TRACE")]
		public void BeginMark(string markerName, Color color)
		{
		}

		/// <summary>
		/// Starts profiling a named section.
		/// </summary>
		/// <param name="barIndex">Index of the odd-even bar.</param>
		/// <param name="markerName">Name of the marker.</param>
		/// <param name="color">Color of the sample graph.</param>
		[Conditional("TRACE")]
		public void BeginMark(int barIndex, string markerName, Color color)
		{
		}

		/// <summary>
		/// Stops profiling a named section in the first bar.
		/// </summary>
		[Conditional("TRACE")]
		public void EndMark(string markerName)
		{
		}

		/// <summary>
		/// Stops profiling a named section.
		/// </summary>
		/// <param name="barIndex">Index of the odd-even bar.</param>
		/// <param name="markerName">Name of the marker.</param>
		[Conditional("TRACE")]
		public void EndMark(int barIndex, string markerName)
		{
		}

		/// <summary>
		/// Resets log that the ruler records about overlapping durations.
		/// </summary>
		[Conditional("TRACE")]
		public void ResetLog()
		{
		}
		
        public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}

        /// <summary>
        /// Calls to this overload, like the marker methods, are removed by the compiler unless
        /// TRACE is defined.
        /// </summary>
        [Conditional("TRACE")]
		public void Draw(Vector2 position, int width)
		{
		}
	}
}
