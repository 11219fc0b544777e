using System.Collections.Generic;
using Xunit;

namespace JewelryMaster.Tests
{
	public class TitleTests
	{
		[Fact]
		public void TitleComesUpAndStartOpensTheMainMenu()
		{
			GameRunner.Run(game => Script(game));
		}

		static IEnumerable<bool> Script(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			Assert.Equal(SceneID.MAIN_MENU, Global.currentSceneID);
			// A few frames of the menu itself, drawn with everything it loads.
			for (int i = 0; i < 30; i++) yield return true;

			// A fade to where the screen already is ends at once, and an instant fade ends one
			// still running.
			Global.mTransition.SetFade(0f, 30);
			yield return true;
			Assert.False(Global.mTransition.IsMove);
			Global.mTransition.SetFade(1f, 30);
			Global.mTransition.SetFade(0f, 0);
			yield return true;
			Assert.False(Global.mTransition.IsMove);
		}
	}
}
