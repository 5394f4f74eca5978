// Stand-in for the SDK's widget toolkit (Sce.PlayStation.HighLevel.UI). It draws nothing, but it
// keeps the scene and the open dialogs, calls their OnUpdate, routes each tap (Down then Up on the
// same widget) to the top-most visible widget under it that has a TapGestureDetector or is a
// Button, and prints what is on screen. An open dialog is modal and on top; within a container the
// child added last is on top. Show and hide effects finish at once.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	[Flags]
	public enum Anchors { None = 0, Top = 1, Bottom = 2, Height = 4, Left = 8, Right = 16 }
	public enum FourWayDirection { Left }
	public enum HorizontalAlignment { Center }
	public enum VerticalAlignment { Top }
	public enum LineBreak { Character }
	public enum LayoutOrientation { Horizontal }
	public enum ScrollBarVisibility { ScrollableVisible }
	public enum FadeInEffectInterpolator { EaseOutQuad }
	public enum FadeOutEffectInterpolator { EaseOutQuad }

	public struct UIColor
	{
		public float R, G, B, A;
		public UIColor(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }
	}

	public class UIFont
	{
		/// <summary>
		/// Only the size is kept and the alias and style are ignored, whereas the SDK's UIFont is
		/// built from all three.
		/// </summary>
		public UIFont(FontAlias alias, int size, FontStyle style) { Size = size; }
		public int Size { get; set; }
	}

	public class Effect { }
	public class TiltDropEffect : Effect { }
	public class Transition { }

	public class SlideInEffect : Effect
	{
		public float Time { get; set; }
		public FourWayDirection MoveDirection { get; set; }
	}

	public class FadeInEffect : Effect
	{
		public FadeInEffect(Widget widget, float time, FadeInEffectInterpolator interpolator) { }
	}

	public class FadeOutEffect : Effect
	{
		public FadeOutEffect(Widget widget, float time, FadeOutEffectInterpolator interpolator) { }
	}

	public class TapEventArgs : EventArgs
	{
		public Widget Source { get; internal set; }
	}

	public class TouchEventArgs : EventArgs { }
	public class DialogEventArgs : EventArgs { }

	public class TapGestureDetector
	{
		public event EventHandler<TapEventArgs> TapDetected;

		internal void Raise(Widget source)
		{
			if (TapDetected != null) TapDetected(this, new TapEventArgs { Source = source });
		}
	}

	public class ImageAsset : IDisposable
	{
		readonly int[] size;

		public ImageAsset(string path)
		{
			FilePath = path;
			// Only the picture's width and height are read; the SDK's ImageAsset loads the image
			// itself so that it can be drawn.
			size = AppFile.PngSize(path);
		}

		public string FilePath { get; private set; }
		public int Width { get { return size[0]; } }
		public int Height { get { return size[1]; } }
		public void UnloadFromCache() { }
		public static void UnloadFromCache(string path) { }
		public void Dispose() { }
	}

	public class Widget : IDisposable
	{
		internal readonly List<Widget> children = new List<Widget>();
		internal readonly List<TapGestureDetector> detectors = new List<TapGestureDetector>();
		internal Widget parent;

		public Widget() { Visible = true; }

		public string Name { get; set; }
		public float X { get; private set; }
		public float Y { get; private set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public bool Visible { get; set; }
		public Anchors Anchors { get; set; }
		public IEnumerable<Widget> Children { get { return children.ToArray(); } }

		public void SetPosition(float x, float y) { X = x; Y = y; }
		public void SetSize(float width, float height) { Width = width; Height = height; }
		public void AddGestureDetector(TapGestureDetector detector) { detectors.Add(detector); }

		public void AddChildLast(Widget child)
		{
			if (child.parent != null) child.parent.children.Remove(child);
			children.Add(child);
			child.parent = this;
		}

		protected internal virtual void OnUpdate(float elapsedTime) { }

		/// <summary>A disposed widget leaves its parent.</summary>
		public virtual void Dispose()
		{
			if (parent != null) parent.children.Remove(this);
			parent = null;
		}

		internal virtual string Content { get { return ""; } }
	}

	public class RootWidget : Widget { }

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		internal override string Content { get { return Image == null ? "" : Image.FilePath; } }
	}

	public class Label : Widget
	{
		public Label() { Font = new UIFont(FontAlias.System, 25, FontStyle.Regular); }

		public string Text { get; set; }
		public UIFont Font { get; set; }
		public UIColor TextColor { get; set; }
		public UIColor BackgroundColor { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		public LineBreak LineBreak { get; set; }

		/// <summary>Rows of the text (its lines, wrapped at the label's width) times the font size.</summary>
		public float TextHeight
		{
			get
			{
				int rows = 0;
				foreach (string line in (Text ?? "").Split('\n'))
					rows += Math.Max(1, (int)Math.Ceiling(line.Length * Font.Size / Math.Max(Width, 1f)));
				// The row count here is estimated from character counts at the label's width, with
				// a 1.2 line spacing; the SDK's Label measures the text with its font, so the two
				// heights can differ.
				return rows * Font.Size * 1.2f;
			}
		}

		internal override string Content { get { return Text ?? ""; } }
	}

	public class Button : Widget
	{
		public Button() { TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular); }

		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont TextFont { get; set; }
		public UIColor BackgroundFilterColor { get; set; }
		public event EventHandler<TouchEventArgs> ButtonAction;

		internal void Raise()
		{
			if (ButtonAction != null) ButtonAction(this, new TouchEventArgs());
		}

		internal override string Content { get { return Text ?? ""; } }
	}

	public class ScrollPanel : Widget
	{
		public bool HorizontalScroll { get; set; }
		public bool VerticalScroll { get; set; }
		public float PanelWidth { get; set; }
		public float PanelHeight { get; set; }
		public ScrollBarVisibility ScrollBarVisibility { get; set; }
	}

	public class Dialog : Widget
	{
		public Dialog() { }
		public Dialog(Effect showEffect, Effect hideEffect) { ShowEffect = showEffect; HideEffect = hideEffect; }

		public UIColor BackgroundFilterColor { get; set; }
		public Effect ShowEffect { get; set; }
		public Effect HideEffect { get; set; }
		public bool HideOnTouchOutside { get; set; }
		public event EventHandler Showing;
		public event EventHandler<DialogEventArgs> Hiding;
		public event EventHandler<DialogEventArgs> Hidden;

		/// <summary>Raises Showing, then centres the dialog on the screen and puts it on top.</summary>
		public void Show()
		{
			if (Showing != null) Showing(this, EventArgs.Empty);
			SetPosition((UISystem.ScreenWidth - Width) / 2, (UISystem.ScreenHeight - Height) / 2);
			UISystem.dialogs.Remove(this);
			UISystem.dialogs.Add(this);
		}

		public void Hide()
		{
			if (!UISystem.dialogs.Contains(this)) return;
			if (Hiding != null) Hiding(this, new DialogEventArgs());
			UISystem.dialogs.Remove(this);
			if (Hidden != null) Hidden(this, new DialogEventArgs());
		}
	}

	public class Scene
	{
		readonly RootWidget rootWidget = new RootWidget();

		public RootWidget RootWidget { get { return rootWidget; } }
		public float DesignWidth { get; set; }
		public float DesignHeight { get; set; }
		public event EventHandler Showing;
		public event EventHandler Hiding;

		protected internal virtual void OnShowing()
		{
			if (Showing != null) Showing(this, EventArgs.Empty);
		}

		protected internal virtual void OnUpdate(float elapsedTime) { }

		internal void RaiseHiding()
		{
			if (Hiding != null) Hiding(this, EventArgs.Empty);
		}
	}

	public static class UISystem
	{
		internal const float ScreenWidth = 960f, ScreenHeight = 544f;
		internal static readonly List<Dialog> dialogs = new List<Dialog>();
		/// <summary>Counts the calls of Update: the store stand-in finishes its operations on the next one.</summary>
		internal static int Frame;
		static GraphicsContext graphicsContext;
		static Scene currentScene;
		static Widget pressed;

		public static GraphicsContext GraphicsContext { get { return graphicsContext; } }
		internal static Scene CurrentScene { get { return currentScene; } }

		public static void Initialize(GraphicsContext graphics)
		{
			graphicsContext = graphics;
			currentScene = null;
			dialogs.Clear();
			pressed = null;
		}

		public static void SetScene(Scene scene) { SetScene(scene, null); }

		public static void SetScene(Scene scene, Transition transition)
		{
			Scene previous = currentScene;
			currentScene = scene;
			if (previous != null && previous != scene) previous.RaiseHiding();
			scene.OnShowing();
		}

		public static void Update(List<TouchData> touches)
		{
			Frame++;
			foreach (TouchData touch in touches) {
				Widget target = HitTest((touch.X + 0.5f) * ScreenWidth, (touch.Y + 0.5f) * ScreenHeight);
				if (touch.Status == TouchStatus.Down) {
					pressed = target;
				} else if (touch.Status == TouchStatus.Up) {
					bool tapped = target != null && target == pressed;
					pressed = null;
					if (tapped) Fire(target);
				}
			}
			if (currentScene != null) currentScene.OnUpdate(1000f / 60f);
			foreach (Dialog dialog in dialogs.ToArray()) dialog.OnUpdate(1000f / 60f);
		}

		/// <summary>
		/// Draws nothing, unlike the SDK's UISystem.Render, which renders the scene and its
		/// dialogs.
		/// </summary>
		public static void Render() { }

		static Widget HitTest(float x, float y)
		{
			if (dialogs.Count > 0) return Find(dialogs[dialogs.Count - 1], 0, 0, x, y);
			return currentScene == null ? null : Find(currentScene.RootWidget, 0, 0, x, y);
		}

		static Widget Find(Widget widget, float originX, float originY, float x, float y)
		{
			if (!widget.Visible) return null;
			float left = originX + widget.X, top = originY + widget.Y;
			for (int i = widget.children.Count - 1; i >= 0; i--) {
				Widget found = Find(widget.children[i], left, top, x, y);
				if (found != null) return found;
			}
			bool tappable = widget.detectors.Count > 0 || widget is Button;
			bool inside = x >= left && x < left + widget.Width && y >= top && y < top + widget.Height;
			return tappable && inside ? widget : null;
		}

		static void Fire(Widget target)
		{
			foreach (TapGestureDetector detector in target.detectors.ToArray()) detector.Raise(target);
			if (target is Button) ((Button)target).Raise();
		}

		/// <summary>The scene and each open dialog, then each visible widget under them, in screen pixels.</summary>
		internal static void PrintScreen()
		{
			var output = new StringWriter();
			if (currentScene != null) {
				output.WriteLine("scene " + currentScene.GetType().Name);
				PrintWidgets(output, currentScene.RootWidget, 0, 0, "  ");
			}
			foreach (Dialog dialog in dialogs) {
				output.WriteLine("dialog " + dialog.GetType().Name);
				PrintWidgets(output, dialog, dialog.X, dialog.Y, "  ");
			}
			Console.Write(output.ToString());
		}

		static void PrintWidgets(TextWriter output, Widget container, float originX, float originY, string indent)
		{
			foreach (Widget widget in container.children) {
				if (!widget.Visible) continue;
				float x = originX + widget.X, y = originY + widget.Y;
				output.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1} {2} {3:0.#} {4:0.#} {5:0.#} {6:0.#} {7}",
					indent, widget.GetType().Name, widget.Name, x, y, widget.Width, widget.Height,
					widget.Content.Replace("\r", "").Replace("\n", "\\n")).TrimEnd());
				PrintWidgets(output, widget, x, y, indent + "  ");
			}
		}
	}
}
