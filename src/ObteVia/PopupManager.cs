/*
 * Spawns short-lived sprite panels on the stage: popups, dialogs, fireworks and twinkles. getPanel
 * creates each panel, adds it to the stage and applies position, width, image, alpha, lifespan and
 * depth test. Each Show method then adds animations to its panels in order. Their frame counts
 * mostly add up to the panel's lifespan in frames.
 */
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Jitter.LinearMath;

namespace ObteVia
{
	public class PopupManager
	{
		public PopupManager ()
		{
		}
		
		/// <summary>
		/// ポップアップパネルを生成する
		/// </summary>
		/// <returns>The panel.</returns>
		/// <param name="pos">Position.</param>
		/// <param name="width">Width.単位ピクセル</param>
		/// <param name="fileAddr">File addr.</param>
		/// <param name="alpha">Alpha.</param>
		/// <param name="lifeSpan">Lifespan.０は無制限。単位フレーム</param>
		/// <param name="enableDepthTest">If set to <c>true</c> enables depth test.</param>
		private static ImagePanel getPanel (Vector3 pos, float width, string fileAddr, float alpha = 1, int lifeSpan = 0, bool enableDepthTest = false)
		{
			// Panels go onto the stage when created, so callers only configure them and keep no
			// reference.
			var panel = BodySpriteFactory.Create<ImagePanel> (JVector.Zero, addStage: true);
			// Per the parameter notes, a lifeSpan of 0 means no limit; every caller here passes 50
			// or 80.
			panel.Init (pos, width, fileAddr, alpha, lifeSpan);
			panel.enableOrtho = false;
			panel.enableDepthTest = enableDepthTest;
			return panel;
		}
		
		// Popを表示する
		public static void ShowPop (JVector position, string fileAddr)
		{
			// The popup starts at height 15 and depth 40.5. It uses depth testing, so scene
			// geometry can hide it.
			var p = getPanel (new Vector3 (position.X, 15, 40.5f), 3.86f, fileAddr, lifeSpan: 80, enableDepthTest: true);
			// The target x is 82% of the start x, and the target y is 30 plus the coin stock mod
			// 6. For example, a stock of 14 gives y = 32, so consecutive popups land at slightly
			// different heights.
			var pos = new Vector3 (position.X - (position.X * 0.18f), 30 + App.game.stockCoin.Stock % 6, 45);
			// Durations of 20 (move), 50 (state) and 10 (fade) total the 80-frame lifespan.
			p.AddAnimation (new MoveIAnimation (p, pos, 20));
			p.AddAnimation (new AnimationState (p, 50));
			p.AddAnimation (new FadeAnimation (p, 0, 10));
		}
		
		// ダイアログを表示する
		public static void ShowDialog (JVector position, string fileAddr, float sizeX = 20)
		{
			// The panel starts at y -350. PopDialogAnimation then works between the v0 and v1
			// points below.
			var p = getPanel (new Vector3 (0, -350, 40.5f), sizeX, fileAddr, lifeSpan: 80);
			
			// ダイアログポップアップは中心座標を変える必要アリ。
			var v0 = new Vector3 (0, 0, 40.5f);
			var v1 = new Vector3 (0, 35, 40.5f);
			// Durations of 20 + 40 + 20 match the 80-frame lifespan.
			p.AddAnimation (new PopDialogAnimation (p, v0, v1, 20));
			p.AddAnimation (new AnimationState (p, 40));
			p.AddAnimation (new VanishDialogAnimation (p, v0, 20));
		}
		
		/// <summary>
		/// Same dialog as the overload above, for callers without a position.
		/// </summary>
		public static void ShowDialog (string fileAddr, float sizeX = 20)
		{
			var p = getPanel (new Vector3 (0, -350, 40.5f), sizeX, fileAddr, lifeSpan: 80);
			
			// ダイアログポップアップは中心座標を変える必要アリ。
			var v0 = new Vector3 (0, 0, 40.5f);
			var v1 = new Vector3 (0, 35, 40.5f);
			p.AddAnimation (new PopDialogAnimation (p, v0, v1, 20));
			p.AddAnimation (new AnimationState (p, 40));
			p.AddAnimation (new VanishDialogAnimation (p, v0, 20));
		}
		
		// 花火を表示する
		public static void ShowFirework (JVector position, Vector2 size)
		{
			// Two firework layers share one position and width; only the image differs.
			var p1 = getPanel (new Vector3 (position.X, 25f, 40.5f), size.X, Language.name ("/Application/assets/Textures/fire1_1.png"), lifeSpan: 80, enableDepthTest: false);
			var p2 = getPanel (new Vector3 (position.X, 25f, 40.5f), size.X, Language.name ("/Application/assets/Textures/fire1_2.png"), lifeSpan: 80, enableDepthTest: false);
			p1.AddAnimation (new FireWorkAnimation (p1, 80));
			// The 10-frame state is added first, so p2's firework is offset from p1's.
			p2.AddAnimation (new AnimationState (p2, 10));
			p2.AddAnimation (new FireWorkAnimation (p2, 80));
		}
		
		public static void ShowTwinkle (JVector position, Vector2 size)
		{
			var a = 0.9f;
			var l = 50;
			// Both twinkle layers sit 5 units lower than the position. Depth offsets of -5 and -6
			// keep them on separate depths.
			var p1 = getPanel (new Vector3 (position.X, position.Y - 5, position.Z - 5), size.X, Language.name ("/Application/assets/Textures/twinkle1_1.png"), alpha: a, lifeSpan: l);
			var p2 = getPanel (new Vector3 (position.X, position.Y - 5, position.Z - 6), size.X, Language.name ("/Application/assets/Textures/twinkle1_2.png"), alpha: a, lifeSpan: l);
			p1.AddAnimation (new FireWorkAnimation (p1, 20));
			p2.AddAnimation (new AnimationState (p2, 10));
			// For p2, 10 + 40 frames matches the 50-frame lifespan l.
			p2.AddAnimation (new FireWorkAnimation (p2, 40));
		}
	}
}
