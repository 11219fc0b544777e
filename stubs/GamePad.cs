// Stand-in for the Xbox 360 controller. It has the full name of MonoGame's GamePad, so the game's
// own calls reach it (warning CS0436). Only player one has a pad: it is driven from the keyboard
// (README lists the keys), or by a state a test sets; the other three are never connected.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input
{
	public static class GamePad
	{
		static GamePadState? sTestState;

		static readonly (Keys, Buttons)[] sKeyButtons =
		{
			(Keys.Up, Buttons.DPadUp), (Keys.Down, Buttons.DPadDown), (Keys.Left, Buttons.DPadLeft), (Keys.Right, Buttons.DPadRight),
			(Keys.Enter, Buttons.Start), (Keys.Back, Buttons.Back),
			(Keys.Z, Buttons.A), (Keys.X, Buttons.B), (Keys.C, Buttons.X), (Keys.V, Buttons.Y),
			(Keys.Q, Buttons.LeftShoulder), (Keys.E, Buttons.RightShoulder),
			(Keys.D1, Buttons.LeftTrigger), (Keys.D3, Buttons.RightTrigger),
			(Keys.F, Buttons.LeftStick), (Keys.G, Buttons.RightStick),
		};

		/// <summary>For tests: player one's pad holds this state until cleared (null).</summary>
		public static void SetState(GamePadState? state)
		{
			sTestState = state;
		}

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			if (playerIndex != PlayerIndex.One)
				return new GamePadState();
			if (sTestState.HasValue)
				return sTestState.Value;

			KeyboardState keys = Keyboard.GetState();
			Buttons buttons = 0;
			foreach (var (key, button) in sKeyButtons)
			{
				if (keys.IsKeyDown(key))
					buttons |= button;
			}
			Vector2 left = new Vector2(
				(keys.IsKeyDown(Keys.D) ? 1f : 0f) - (keys.IsKeyDown(Keys.A) ? 1f : 0f),
				(keys.IsKeyDown(Keys.W) ? 1f : 0f) - (keys.IsKeyDown(Keys.S) ? 1f : 0f));
			return new GamePadState(left, Vector2.Zero,
				keys.IsKeyDown(Keys.D1) ? 1f : 0f, keys.IsKeyDown(Keys.D3) ? 1f : 0f, buttons);
		}
	}
}
