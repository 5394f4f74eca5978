/*
 * A manual harness. It sets up graphics and the UI system, then drives ShopLogic in an endless
 * loop that renders a frame and prints the sequence and dialog state each pass.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

namespace ObteVia
{
	public class Test
	{
		private GraphicsContext graphics;

		public Test()
		{
			Init();
			System.Console.WriteLine("=== start testing ===");
			ShopLogicTest();
			System.Console.WriteLine("=== test success! ===");
		}

		private void Init()
		{
			graphics = new GraphicsContext();
			UISystem.Initialize(graphics);
		}

		void Render()
		{
			SystemEvents.CheckEvents();
			UISystem.Render();
			graphics.SwapBuffers();
		}

		private void ShopLogicTest()
		{
			ShopLogic shopLogic = new ShopLogic();
			while (true)
			{
				Render();
				shopLogic.UpdateDialog();
				System.Console.WriteLine(shopLogic.dialogSequence + "," + shopLogic.dialog.State);

				// Every pass selects C00001 again and calls Purchase, so CheckLimit runs on every
				// frame.
				shopLogic.selectLabel = "C00001";
				shopLogic.Purchase();
			}
		}

		private void TestProbabilityTable()
		{
			var table = new[] {0f, 1f, 1f};
			ProbabilityTable<string> pb = new ProbabilityTable<string>(table, new[] {"a", "b", "c"});
			for (int i = 0; i < 10000; i++)
			{
				// With weights {0, 1, 1}, "b" and "c" each come out about half the time. "a"
				// appears only through the exact-boundary fallback to index 0.
				var n = pb.Next();
				System.Console.WriteLine(n);
			}
		}
	}
}
