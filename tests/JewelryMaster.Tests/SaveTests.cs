/*
 * Runs the purchased game through its load flow at the title and through its saves. The save file
 * is read under StorageDevice.RootPath, and Guide keeps every message box it shows in
 * ShownMessages. StartAtTitle holds Start at the title until the first box appears. The scripts
 * then check a full round trip through the file, the error box and exit for a bad file, the choice
 * to play without saving, and a disconnected device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using JewelryMaster.MessageList;
using Xunit;

namespace JewelryMaster.Tests
{
	/// <summary>The full game's load and save flows, through the Guide and storage stand-ins.</summary>
	public class SaveTests
	{
		/// <summary>
		/// The save file's path: the container folder inside the device root.
		/// </summary>
		static string SaveFile => Path.Combine(StorageDevice.RootPath, StorageManager.CONTAINER_NAME, StorageManager.FILE_NAME);

		/// <summary>Start at the title, until the load flow shows its first box.</summary>
		static IEnumerable<bool> StartAtTitle(GameRunner game)
		{
			// Allows only 10 yields, so the title must come up almost at once.
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.TITLE, 10, "the title")) yield return f;
			GameRunner.Hold(Buttons.Start);
			foreach (var f in game.Until(() => Guide.ShownMessages.Count > 0, 2000, "the load flow's first box")) yield return f;
			GameRunner.Hold();
		}

		[Fact]
		public void SaveWrittenByTheGameIsLoadedBackAtTheTitle()
		{
			GameRunner.Run(game => RoundTripScript(game), purchased: true);
		}

		static IEnumerable<bool> RoundTripScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			// With no file, the load flow wrote the defaults.
			Assert.Equal(StorageManager.FILE_SIZE, new FileInfo(SaveFile).Length);

			// Changes a record, a goodwill value, a scenario and one replay, including a late
			// input slot, so the reload can show each of them survived.
			SaveData.mRecord[1, 0].mScore = 12345;
			SaveData.mRecord[1, 0].mLevel = 321;
			SaveData.mGoodWill[1] = 777;
			SaveData.mScenario[1] = ScenarioID.SUB2;
			SaveData.Replay replay = SaveData.mReplayList[3];
			replay.mEnable = true;
			replay.mLock = true;
			replay.mScore = 999;
			replay.mRule = GameRule.QUICK_DEL | GameRule.UNION;
			replay.mTimeStamp = new DateTime(2012, 10, 26, 12, 0, 0);
			replay.mInputData[71999] = 42;
			SaveData.mReplayList[3] = replay;

			// A changed key config is saved by the key config scene.
			foreach (var f in game.OpenFromMenu<SceneKeyConfig>(GameMenu.MAIN_CONFIG)) yield return f;
			yield return true;
			// X becomes the right-rotation key, as the final assert reads from
			// mKeyConfig.mRightRot.
			foreach (var f in game.Press(Buttons.X)) yield return f;
			foreach (var f in game.ChooseKeyConfigConfirm()) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 600, "the save and the menu")) yield return f;

			// Back at the title, the load flow reads it all back.
			SaveData.Init();
			Global.nextSceneID = SceneID.TITLE;
			yield return true;
			foreach (var f in game.ToMainMenu()) yield return f;
			Assert.Equal(12345, SaveData.mRecord[1, 0].mScore);
			Assert.Equal(321, SaveData.mRecord[1, 0].mLevel);
			Assert.Equal(777, SaveData.mGoodWill[1]);
			Assert.Equal(ScenarioID.SUB2, SaveData.mScenario[1]);
			SaveData.Replay loaded = SaveData.mReplayList[3];
			Assert.True(loaded.mEnable && loaded.mLock);
			Assert.Equal(999, loaded.mScore);
			Assert.Equal(GameRule.QUICK_DEL | GameRule.UNION, loaded.mRule);
			Assert.Equal(new DateTime(2012, 10, 26, 12, 0, 0), loaded.mTimeStamp);
			Assert.Equal(42, loaded.mInputData[71999]);
			Assert.Equal(Buttons.X, SaveData.mKeyConfig.mRightRot);
		}

		[Fact]
		public void BadFileEndsInTheErrorBoxAndTheExit()
		{
			// Wrong size, then the right size with another data version.
			foreach (int[] file in new[] { new[] { 100, SaveData.DATA_VERSION }, new[] { StorageManager.FILE_SIZE, SaveData.DATA_VERSION + 1 } })
				GameRunner.Run(game => BadFileScript(game, file[0], file[1]), purchased: true);
		}

		static IEnumerable<bool> BadFileScript(GameRunner game, int size, int version)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
			byte[] data = new byte[size];
			// The version fills the first four bytes and the rest stay zero.
			BitConverter.GetBytes(version).CopyTo(data, 0);
			File.WriteAllBytes(SaveFile, data);
			foreach (var f in StartAtTitle(game)) yield return f;
			foreach (var f in game.Until(() => game.ExitRequested, 200, "the exit")) yield return f;
			// The error box is M003 formatted with the signed-in gamer's tag.
			Assert.Contains(string.Format(Message.M003_Txt, Global.mGamer.Gamertag), Guide.ShownMessages);
		}

		[Fact]
		public void ChoosingNotToSaveSkipsEveryLaterSave()
		{
			GameRunner.Run(game => NoSaveScript(game), purchased: true);
		}

		static IEnumerable<bool> NoSaveScript(GameRunner game)
		{
			Guide.QueueMessageBoxAnswer(1);    // M001: No, play without saving
			foreach (var f in game.ToMainMenu()) yield return f;
			Assert.True(StorageManager.IsNoSave);
			foreach (var f in game.OpenFromMenu<SceneKeyConfig>(GameMenu.MAIN_CONFIG)) yield return f;
			yield return true;
			foreach (var f in game.Press(Buttons.X)) yield return f;
			foreach (var f in game.ChooseKeyConfigConfirm()) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 600, "the menu")) yield return f;
			// The key change still applies in memory, but no save file is written.
			Assert.Equal(Buttons.X, SaveData.mKeyConfig.mRightRot);
			Assert.False(File.Exists(SaveFile));
		}

		[Fact]
		public void DisconnectedDeviceGoesToTheNotFoundBox()
		{
			GameRunner.Run(game => DisconnectedScript(game), purchased: true);
		}

		static IEnumerable<bool> DisconnectedScript(GameRunner game)
		{
			// With the hard drive disconnected, the load flow cannot open storage.
			StorageDevice.HardDrive.IsConnected = false;
			foreach (var f in StartAtTitle(game)) yield return f;
			for (int i = 0; i < 10; i++) yield return true;
			Assert.Contains(Message.M002_Txt, Guide.ShownMessages);
			// Then "go on without saving?" answered with its focused No: back at the title.
			Assert.Contains(Message.M004_Txt, Guide.ShownMessages);
			Assert.Equal(SceneID.TITLE, Global.currentSceneID);
			// No storage device is kept once the flow gives up and returns to the title.
			Assert.Null(StorageManager.mStorageDevice);
		}
	}
}
