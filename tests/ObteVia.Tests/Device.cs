using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

// The game keeps its state in statics such as App.game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObteVia.Tests
{
	/// <summary>
	/// Plays the device for the tests: starts the program as App.Main does, runs its frames and
	/// hands touch commands to the SDK stand-in instead of standard input.
	/// </summary>
	static class Device
	{
		static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
		static readonly MethodInfo init = typeof(App).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly MethodInfo update = typeof(App).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Static);

		static Device()
		{
			Directory.SetCurrentDirectory("/");
			Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
			Touch.commands = commands;
		}

		/// <summary>Starts the program (a first run unless keepSave) and runs the loading scene's frame.</summary>
		public static void Start(bool keepSave = false)
		{
			if (!keepSave) {
				foreach (string file in Directory.GetFiles("/Documents")) File.Delete(file);
			}
			App.isGamePause = true;
			App.game = null;
			BodySpriteFactory.sprites.Clear();
			init.Invoke(null, null);
			Frame();
		}

		/// <summary>A first run, past the title and the help: the game is playing.</summary>
		public static GameScene Play()
		{
			Start();
			Tap(480, 272);
			Tap(480, 272);
			return (GameScene)Scene;
		}

		/// <summary>App's update, then the game's drawing, which moves the models' motions.</summary>
		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) {
				update.Invoke(null, null);
				if (App.game != null) App.game.Render();
			}
		}

		/// <summary>Frames until the condition holds; false if it does not within the limit.</summary>
		public static bool FrameUntil(Func<bool> condition, int limit)
		{
			for (int i = 0; i < limit && !condition(); i++) Frame();
			return condition();
		}

		/// <summary>A tap at a screen pixel: Down this frame, Up the next.</summary>
		public static void Tap(int x, int y)
		{
			commands.Add("tap " + x + " " + y);
			Frame(2);
		}

		/// <summary>A tap on the middle of the named widget, wherever it is on screen.</summary>
		public static void TapOn(string name)
		{
			Widget widget = Find(name);
			float x = widget.Width / 2, y = widget.Height / 2;
			for (Widget w = widget; w != null; w = w.parent) {
				x += w.X;
				y += w.Y;
			}
			Tap((int)x, (int)y);
		}

		public static Scene Scene { get { return UISystem.CurrentScene; } }

		public static Dialog TopDialog { get { return UISystem.dialogs.LastOrDefault(); } }

		/// <summary>The widget of that name in the open dialogs (the top one first), else in the scene.</summary>
		public static Widget Find(string name)
		{
			var roots = new List<Widget>(UISystem.dialogs.AsEnumerable().Reverse());
			roots.Add(Scene.RootWidget);
			return roots.Select(root => Find(root, name)).FirstOrDefault(w => w != null);
		}

		static Widget Find(Widget parent, string name)
		{
			foreach (Widget child in parent.Children) {
				Widget found = child.Name == name ? child : Find(child, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>The file of the named image box's picture, or null.</summary>
		public static string ImageOf(string name)
		{
			var box = (ImageBox)Find(name);
			return box.Image == null ? null : box.Image.FilePath;
		}

		/// <summary>What the program prints while the action runs.</summary>
		public static string Output(Action action)
		{
			TextWriter stdout = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			try {
				action();
			} finally {
				Console.SetOut(stdout);
			}
			return output.ToString();
		}
	}
}
