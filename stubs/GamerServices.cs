// Stand-in for the Xbox LIVE Guide and gamer services of the console (XNA 3.1's
// Microsoft.Xna.Framework.GamerServices), with only the members the game calls. A message box is
// written to standard output and answered at once with its focused button (a test may queue other
// answers), ShowSignIn signs a local profile in on player one, nobody is signed in to LIVE, and the
// title stays a trial: neither SimulateTrialMode nor the marketplace unlocks it; only a test's own
// call does.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
	public enum MessageBoxIcon { None, Error, Warning, Alert }

	public enum NotificationPosition { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight }

	public static class Guide
	{
		static bool sPurchased;
		static readonly Queue<int?> sAnswers = new Queue<int?>();

		/// <summary>Kept as set; it does not unlock the title here.</summary>
		public static bool SimulateTrialMode { get; set; }

		public static bool IsTrialMode => !sPurchased;

		/// <summary>The Guide's boxes are answered at once, so it is never left open.</summary>
		public static bool IsVisible => false;

		public static NotificationPosition NotificationPosition { get; set; }

		/// <summary>The title of the last message box shown.</summary>
		public static string LastMessageBoxTitle { get; private set; }

		/// <summary>The text of every message box shown.</summary>
		public static readonly List<string> ShownMessages = new List<string>();

		/// <summary>For tests only: marks the title purchased (or a trial again).</summary>
		public static void SetPurchasedForTest(bool purchased)
		{
			sPurchased = purchased;
		}

		/// <summary>For tests: the button the next message box answers with (null: closed).</summary>
		public static void QueueMessageBoxAnswer(int? button)
		{
			sAnswers.Enqueue(button);
		}

		public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			return BeginShowMessageBox(title, text, buttons, focusButton, icon, callback, state);
		}

		public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			LastMessageBoxTitle = title;
			ShownMessages.Add(text);
			int? answer = sAnswers.Count > 0 ? sAnswers.Dequeue() : focusButton;
			// The console showed the box to the player; here it goes to standard output.
			Console.WriteLine("[" + title + "] " + text + " -> " + (answer is int button ? buttons.ElementAt(button) : "(closed)"));
			return Complete(answer, callback, state);
		}

		public static int? EndShowMessageBox(IAsyncResult result)
		{
			return (int?)((GuideResult)result).mValue;
		}

		public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, int sizeInBytes, int directoryCount, AsyncCallback callback, object state)
		{
			return Complete(StorageDevice.HardDrive, callback, state);
		}

		public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
		{
			return (StorageDevice)((GuideResult)result).mValue;
		}

		public static void ShowSignIn(int paneCount, bool onlineOnly)
		{
			if (Gamer.sSignedIn.Count == 0)
				Gamer.sSignedIn.Add(new SignedInGamer("Player1", PlayerIndex.One));
		}

		/// <summary>Nobody is signed in to LIVE, so no purchase completes.</summary>
		public static void ShowMarketplace(PlayerIndex player)
		{
		}

		static IAsyncResult Complete(object value, AsyncCallback callback, object state)
		{
			var result = new GuideResult { mValue = value, AsyncState = state };
			callback?.Invoke(result);
			return result;
		}

		sealed class GuideResult : IAsyncResult
		{
			internal object mValue;
			public object AsyncState { get; set; }
			public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
			public bool CompletedSynchronously => true;
			public bool IsCompleted => true;
		}
	}

	public abstract class Gamer
	{
		internal static readonly List<SignedInGamer> sSignedIn = new List<SignedInGamer>();

		public static ReadOnlyCollection<SignedInGamer> SignedInGamers => sSignedIn.AsReadOnly();

		public string Gamertag { get; protected set; }
	}

	public sealed class SignedInGamer : Gamer
	{
		public static event EventHandler<SignedOutEventArgs> SignedOut;

		internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
		{
			Gamertag = gamertag;
			PlayerIndex = playerIndex;
		}

		public PlayerIndex PlayerIndex { get; }

		public bool IsSignedInToLive => false;
	}

	public class SignedOutEventArgs : EventArgs
	{
		public SignedOutEventArgs(SignedInGamer gamer)
		{
			Gamer = gamer;
		}

		public SignedInGamer Gamer { get; }
	}

	public class GamerProfile
	{
	}

	/// <summary>Pumped the console's gamer services each frame; here there is nothing to pump.</summary>
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game)
			: base(game)
		{
		}
	}
}
