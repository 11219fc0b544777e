// Stand-in for the XNA 3.1 graphics members that MonoGame (XNA 4 shape) lacks: the blend and
// state-saving modes of SpriteBatch.Begin, GraphicsDevice.RenderState, the multisample types of
// the device settings, and Thread.SetProcessorAffinity (an Xbox 360 call). Each is handed on to
// MonoGame's own state objects where MonoGame does the work.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Microsoft.Xna.Framework.Graphics
{
	public enum SpriteBlendMode { None, AlphaBlend, Additive }

	public enum SaveStateMode { None, SaveState }

	public enum MultiSampleType { None = 0, TwoSamples = 2, FourSamples = 4 }

	public enum DeviceType { Hardware, Reference, NullReference }

	/// <summary>
	/// XNA 3.1's device render state. A blend value set while a batch begun in the XNA 3.1 form is
	/// open restarts that batch with the new blend, as the device state used to take effect when
	/// the batch was drawn.
	/// </summary>
	public class RenderState
	{
		static readonly Dictionary<(Blend, Blend, BlendFunction), BlendState> sBlends = new Dictionary<(Blend, Blend, BlendFunction), BlendState>();
		static readonly RasterizerState sNoMultiSample = new RasterizerState { MultiSampleAntiAlias = false };

		Blend mSourceBlend = Blend.SourceAlpha;
		Blend mDestinationBlend = Blend.InverseSourceAlpha;
		BlendFunction mAlphaBlendOperation = BlendFunction.Add;
		SpriteBatch mBatch;
		SpriteSortMode mSortMode;
		SamplerState mSamplerState;
		Matrix mMatrix;

		public bool MultiSampleAntiAlias { get; set; } = true;

		public Blend SourceBlend
		{
			get { return mSourceBlend; }
			set { mSourceBlend = value; Restart(); }
		}

		public Blend DestinationBlend
		{
			get { return mDestinationBlend; }
			set { mDestinationBlend = value; Restart(); }
		}

		public BlendFunction AlphaBlendOperation
		{
			get { return mAlphaBlendOperation; }
			set { mAlphaBlendOperation = value; Restart(); }
		}

		internal void Begin(SpriteBatch batch, SpriteBlendMode blendMode, SpriteSortMode sortMode, Matrix matrix, SamplerState samplerState)
		{
			mBatch = batch;
			mSortMode = sortMode;
			mSamplerState = samplerState;
			mMatrix = matrix;
			mAlphaBlendOperation = BlendFunction.Add;
			mSourceBlend = blendMode == SpriteBlendMode.None ? Blend.One : Blend.SourceAlpha;
			mDestinationBlend = blendMode == SpriteBlendMode.AlphaBlend ? Blend.InverseSourceAlpha
				: blendMode == SpriteBlendMode.Additive ? Blend.One : Blend.Zero;
			batch.Begin(sortMode, CurrentBlend(), samplerState, null,
				MultiSampleAntiAlias ? RasterizerState.CullCounterClockwise : sNoMultiSample, null, matrix);
		}

		BlendState CurrentBlend()
		{
			var key = (mSourceBlend, mDestinationBlend, mAlphaBlendOperation);
			if (!sBlends.TryGetValue(key, out BlendState state))
			{
				state = new BlendState
				{
					ColorSourceBlend = mSourceBlend, AlphaSourceBlend = mSourceBlend,
					ColorDestinationBlend = mDestinationBlend, AlphaDestinationBlend = mDestinationBlend,
					ColorBlendFunction = mAlphaBlendOperation, AlphaBlendFunction = mAlphaBlendOperation,
				};
				sBlends.Add(key, state);
			}
			return state;
		}

		void Restart()
		{
			if (mBatch == null)
				return;
			try
			{
				mBatch.End();
			}
			catch (System.InvalidOperationException)
			{
				// That batch has already ended: the value waits for the next Begin.
				mBatch = null;
				return;
			}
			mBatch.Begin(mSortMode, CurrentBlend(), mSamplerState, null,
				MultiSampleAntiAlias ? RasterizerState.CullCounterClockwise : sNoMultiSample, null, mMatrix);
		}
	}

	public static class Xna31GraphicsExtensions
	{
		static readonly ConditionalWeakTable<GraphicsDevice, RenderState> sRenderStates = new ConditionalWeakTable<GraphicsDevice, RenderState>();

		extension(GraphicsDevice device)
		{
			public RenderState RenderState => sRenderStates.GetValue(device, d => new RenderState());
		}

		extension(SpriteBatch batch)
		{
			/// <summary>XNA 3.1's Begin; its alpha blending was not premultiplied.</summary>
			public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix, SamplerState samplerState = null)
			{
				batch.GraphicsDevice.RenderState.Begin(batch, blendMode, sortMode, transformMatrix, samplerState);
			}
		}

		extension(GraphicsAdapter adapter)
		{
			public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat format, bool isFullScreen, MultiSampleType sampleType, out int qualityLevels)
			{
				adapter.QueryRenderTargetFormat(GraphicsProfile.HiDef, format, DepthFormat.Depth24Stencil8, (int)sampleType,
					out SurfaceFormat selectedFormat, out DepthFormat selectedDepth, out int selectedCount);
				qualityLevels = 1;
				return selectedCount == (int)sampleType;
			}
		}

		extension(PresentationParameters parameters)
		{
			public MultiSampleType MultiSampleType
			{
				get => (MultiSampleType)parameters.MultiSampleCount;
				set => parameters.MultiSampleCount = (int)value;
			}

			/// <summary>MonoGame has no quality levels: the sample count alone chooses.</summary>
			public int MultiSampleQuality
			{
				get => 0;
				set { }
			}
		}
	}
}

namespace System.Threading
{
	public static class Xna31ThreadExtensions
	{
		extension(Thread thread)
		{
			/// <summary>Pinned a thread to one of the Xbox 360's hardware threads; the desktop
			/// scheduler places threads itself.</summary>
			public void SetProcessorAffinity(params int[] hardwareThreads)
			{
			}
		}
	}
}
