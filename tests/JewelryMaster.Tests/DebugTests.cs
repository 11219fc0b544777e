using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JewelryMaster.Tests
{
#if DEBUG
	/// <summary>The debug tools of a debug build.</summary>
	public class DebugTests
	{
		[Fact]
		public void LeftTriggerPausesIntoTheMenuAndRightStickStepsAFrame()
		{
			GameRunner.Run(game => Script(game));
		}

		static IEnumerable<bool> Script(GameRunner game)
		{
			Assert.NotNull(game.Scene<SafeArea>());
			Assert.Same(Global.mTimeRuler, game.Scene<TimeRuler>());
			foreach (var f in PlayTests.ToFirstBlock(game)) yield return f;

			foreach (var f in game.Press(Buttons.LeftTrigger)) yield return f;
			Assert.True(Debug.mPause);
			int time = Global.mStateTime;
			for (int i = 0; i < 10; i++) yield return true;
			Assert.Equal(time, Global.mStateTime);

			// The menu's first row: the safe-area overlay.
			foreach (var f in game.Press(Buttons.A)) yield return f;
			Assert.True(Debug.mSafeAreaVisible);
			Assert.Equal(GameState.BLOCK_MOVE, Global.mState);

			// The right stick closes the menu and steps one frame, and again one frame.
			foreach (var f in game.Press(Buttons.RightStick)) yield return f;
			Assert.Equal(time + 1, Global.mStateTime);
			foreach (var f in game.Press(Buttons.RightStick)) yield return f;
			Assert.Equal(time + 2, Global.mStateTime);

			// The trigger brings the menu back, and again closes it and plays on.
			foreach (var f in game.Press(Buttons.LeftTrigger)) yield return f;
			Assert.True(Debug.mPause);
			foreach (var f in game.Press(Buttons.LeftTrigger)) yield return f;
			Assert.False(Debug.mPause);
			yield return true;
			Assert.True(Global.mStateTime > time + 2);
		}
	}
#endif
}
