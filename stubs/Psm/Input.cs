// Stand-in for the SDK's touch input (Sce.PlayStation.Core.Input). The touch panel is played by
// standard input, read on a background thread, one command a frame:
//   tap X Y   a Down touch this frame and an Up touch the next, at screen pixel X, Y (origin top left)
//   wait N    N frames without touches
//   screen    prints the current scene and open dialogs with their visible widgets
//   quit      ends the process (so does the end of the input)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Sce.PlayStation.HighLevel.UI;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up }

	/// <summary>X and Y run from -0.5 to 0.5 across the screen, with the origin at its centre.</summary>
	public struct TouchData
	{
		public TouchStatus Status;
		public float X, Y;
	}

	public static class Touch
	{
		/// <summary>Standard input's commands; a test may hand in its own before the first frame.</summary>
		internal static BlockingCollection<string> commands;
		static int waitFrames;
		static TouchData? pendingUp;

		public static List<TouchData> GetData(int deviceIndex)
		{
			StartReader();
			var touches = new List<TouchData>();
			string command;
			if (pendingUp.HasValue) {
				touches.Add(pendingUp.Value);
				pendingUp = null;
			} else if (waitFrames > 0) {
				waitFrames--;
			} else if (commands.TryTake(out command)) {
				string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				switch (words.Length == 0 ? "" : words[0]) {
				case "tap":
					var touch = new TouchData {
						Status = TouchStatus.Down,
						X = float.Parse(words[1], CultureInfo.InvariantCulture) / 960f - 0.5f,
						Y = float.Parse(words[2], CultureInfo.InvariantCulture) / 544f - 0.5f
					};
					touches.Add(touch);
					touch.Status = TouchStatus.Up;
					pendingUp = touch;
					break;
				case "wait":
					waitFrames = int.Parse(words[1]) - 1;
					break;
				case "screen":
					UISystem.PrintScreen();
					break;
				case "quit":
					System.Environment.Exit(0);
					break;
				case "":
					break;
				default:
					Console.Error.WriteLine("unknown command: " + command);
					break;
				}
			}
			return touches;
		}

		static void StartReader()
		{
			if (commands != null) return;
			commands = new BlockingCollection<string>();
			var reader = new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null) commands.Add(line);
				commands.Add("quit");
			});
			reader.IsBackground = true;
			reader.Start();
		}
	}
}
