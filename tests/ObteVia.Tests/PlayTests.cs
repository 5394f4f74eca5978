/*
 * Plays the coin pusher through the Device helper and checks the game's static state on App.game.
 * Each test begins with Device.Play, a first run past the title and the help, and then drives the
 * game in one of three ways: by taps, each taking two frames (Down, then Up); by counted frames or
 * FrameUntil with a frame limit; or by creating coins and calling game objects directly. The lamp
 * checks use Thread.Sleep because the lamps come back on wall-clock time, not after a count of
 * frames. Float results are compared through Near.
 */
using System;
using System.Linq;
using System.Threading;
using Jitter.LinearMath;
using Sce.PlayStation.Core;
using Xunit;

namespace ObteVia.Tests
{
	public class PlayTests
	{
		[Fact]
		public void ATouchInTheDropAreaDropsACoinAndItsLampComesBackAfterThreeSeconds()
		{
			// Play deletes the save files first, so each test starts from a fresh game; the
			// asserts in these tests show the stock starts at 50.
			Device.Play();
			int coins = App.game.stage.GetCoins().Count;
			// The stub turns pixel 480, 300 into touch X = 480 / 960 - 0.5 = 0 and Y = 300 / 544 -
			// 0.5 ≈ 0.055, just below the centre, which this test treats as inside the drop area.
			Device.Tap(480, 300);
			Assert.Equal(49, App.game.stockCoin.Stock);
			Assert.Equal(coins + 1, App.game.stage.GetCoins().Count);
			Assert.Equal(3, App.game.stockCoin.coinRest);
			// After one drop, lamp 3 is still on and lamp 4 is off.
			Assert.EndsWith("coin_count_on.png", Device.ImageOf("Image_Coin_3"));
			Assert.EndsWith("coin_count_off.png", Device.ImageOf("Image_Coin_4"));
			Assert.EndsWith("coin_count_9.png", Device.ImageOf("Image_Coin4_3"));

			// The sleep passes three seconds with 100 ms to spare, and two frames then let the
			// game notice that the lamp has come back.
			Thread.Sleep(3100);
			Device.Frame(2);
			Assert.Equal(4, App.game.stockCoin.coinRest);
			Assert.EndsWith("coin_count_on.png", Device.ImageOf("Image_Coin_4"));
		}

		[Fact]
		public void NothingDropsOutsideTheAreaWithNoLampLitOrWithNoStock()
		{
			Device.Play();
			// Y = 500 lies outside the drop area, so the stock stays at 50.
			Device.Tap(480, 500);
			Assert.Equal(50, App.game.stockCoin.Stock);
			// Four lamps are lit at the start, so only four of these five taps drop a coin (50 - 4
			// = 46), and the fifth tap finds coinRest at 0.
			for (int i = 0; i < 5; i++) Device.Tap(480, 300);
			Assert.Equal(46, App.game.stockCoin.Stock);
			Assert.Equal(0, App.game.stockCoin.coinRest);

			// The sleep lets the lamps come back, so the next tap is refused only because the
			// stock is empty.
			Thread.Sleep(3100);
			App.game.stockCoin.SetStock(0);
			Device.Tap(480, 300);
			Assert.Equal(0, App.game.stockCoin.Stock);
			Assert.EndsWith("coin_count_zero.png", Device.ImageOf("Image_CoinNone"));
		}

		[Fact]
		public void ThePusherPushesCoinsOffTheFrontEdgeAndTheyPay()
		{
			Device.Play();
			int frame = 0;
			Assert.True(Device.FrameUntil(() => {
				// A CoinA is added on frames 0, 12, 24 and so on. FrameUntil also calls the
				// condition once after its loop, which advances this counter too.
				if (frame++ % 12 == 0) BodySpriteFactory.Create<CoinA>(Coin.RandomPosition(true, false, false), true);
				return App.game.stockCoin.Stock > 50;
			}, 2000));
		}

		[Fact]
		public void CoinAOffTheFrontPaysOneAndACoinOffTheSidePaysNothing()
		{
			Device.Play();
			// The test takes (0, 20, 45) as a spot over the front edge and (30, 20, 0) as a spot
			// over a side, and gives each coin 200 frames to fall off.
			var front = BodySpriteFactory.Create<CoinA>(new JVector(0, 20, 45), true);
			Assert.True(Device.FrameUntil(() => front.isDead, 200));
			Assert.Equal(51, App.game.stockCoin.Stock);

			var side = BodySpriteFactory.Create<CoinA>(new JVector(30, 20, 0), true);
			Assert.True(Device.FrameUntil(() => side.isDead, 200));
			Assert.Equal(51, App.game.stockCoin.Stock);
		}

		[Fact]
		public void AFeverCreditSpinsTheDrumsAndTheHitStartsAMonsterEffect()
		{
			Device.Play();
			App.game.slotBox.AddCredit(SlotBox.CreditType.Fever);
			// First wait up to 100 frames for a drum to start spinning, then up to 3000 frames for
			// the hit's effect; by then every drum must have stopped.
			Assert.True(Device.FrameUntil(() => !App.game.slotBox.AllDrumsStopped(), 100));
			Assert.True(Device.FrameUntil(() => App.game.specialEffectManager.current != null, 3000));
			Assert.True(App.game.slotBox.AllDrumsStopped());
			Assert.IsNotType<WallEffect>(App.game.specialEffectManager.current);

			// A later check of the stopped drums pays the same hit no second time.
			SpecialEffect hit = App.game.specialEffectManager.current;
			App.game.slotBox.CheckHit();
			Assert.True(Device.FrameUntil(() => hit.isDead, 2000));
			// One more frame after the hit dies is needed before the manager clears current.
			Device.Frame();
			Assert.Null(App.game.specialEffectManager.current);
		}

		static ImagePanel Popup(Action show)
		{
			// The sprites are copied before show runs, so the new panel can be told apart from
			// those already on the stage.
			var before = App.game.stage.sprites.ToList();
			show();
			return App.game.stage.sprites.OfType<ImagePanel>().First(panel => !before.Contains(panel));
		}

		[Fact]
		public void PopupsEndTheirMovesFadesAndSizesOnTheirLastFrame()
		{
			Device.Play();
			var coin = new JVector(10, 0, 45);
			// With a stock of 50, 50 % 6 = 2, so the pop is expected to rise to Y = 32.
			float riseY = 30 + App.game.stockCoin.Stock % 6;
			ImagePanel pop = Popup(() => PopupManager.ShowPop(coin, "/Application/assets/Textures/+1.png"));
			ImagePanel dialog = Popup(() => PopupManager.ShowDialog("/Application/assets/Textures/wall.png", 15f));
			ImagePanel twinkle = Popup(() => PopupManager.ShowTwinkle(coin, new Vector2(7f, 10f)));

			// At frame 20 the pop's move, the dialog's move and size, and the twinkle's fade and
			// size must already hold these values, within Near's 0.001.
			Device.Frame(20);
			Assert.Equal(new[] { 8.2f, riseY, 45f }, new[] { pop.Position.X, pop.Position.Y, pop.Position.Z }, new Near());
			Assert.Equal(new[] { 35f, 15f, 15f }, new[] { dialog.Position.Y, dialog.width, dialog.height }, new Near());
			Assert.Equal(new[] { 0f, 14f, 14f }, new[] { twinkle.alpha, twinkle.width, twinkle.height }, new Near());

			// One frame before their end the fade and the vanish are one step from it.
			Device.Frame(59);
			// By now 20 + 59 = 79 frames have run, one short of the 80th frame on which the popups
			// end.
			Assert.Equal(new[] { 0.1f, 1.75f, 0.75f }, new[] { pop.alpha, dialog.Position.Y, dialog.width }, new Near());
		}

		class Near : System.Collections.Generic.IEqualityComparer<float>
		{
			/// <summary>
			/// A 0.001 tolerance cannot be matched by a real hash, so every value hashes to 0 and
			/// Equals alone decides; xUnit applies this comparer to each pair of array elements.
			/// </summary>
			public bool Equals(float x, float y) { return Math.Abs(x - y) < 0.001f; }
			public int GetHashCode(float value) { return 0; }
		}

		[Theory]
		[InlineData(typeof(DraculaEffect), "SpecialDracula", 6, new[] { typeof(CoinI), typeof(CoinJ) })]
		[InlineData(typeof(FrankenEffect), "SpecialFranken", 4, new[] { typeof(CoinC), typeof(CoinD) })]
		[InlineData(typeof(KaibutukunEffect), "SpecialKaibutsukun", 6, new[] { typeof(CoinI), typeof(CoinJ) })]
		[InlineData(typeof(KingEffect), "SpecialKing", 0, new Type[0])]
		public void AMonsterEffectRunsItsStatesMakesItsCoinsAndEnds(Type effect, string music, int coins, Type[] coinTypes)
		{
			Device.Play();
			string output = Device.Output(() => {
				// Enqueue is generic and the effect type arrives as data, so it is called through
				// reflection; standard output is captured so the order of the music changes can be
				// checked.
				typeof(SpecialEffectManager).GetMethod("Enqueue").MakeGenericMethod(effect).Invoke(App.game.specialEffectManager, null);
				Device.Frame();
				Assert.IsType(effect, App.game.specialEffectManager.current);
				Assert.True(Device.FrameUntil(() => App.game.specialEffectManager.current == null, 2000));
			});
			// Only coins of the effect's own types are counted; KingEffect makes none, so its type
			// list is empty and 0 is expected.
			Assert.Equal(coins, App.game.stage.GetCoins().Count(c => coinTypes.Contains(c.GetType())));
			// The monster's music must be printed, and play bgm:BasicA must appear after it (the
			// search starts at the monster's music), so the basic music comes back when the effect
			// ends.
			int special = output.IndexOf("play bgm:" + music);
			Assert.True(special >= 0);
			Assert.True(output.IndexOf("play bgm:BasicA", special) > special);
			Assert.False(App.game.stage.Contains(App.game.specialEffectManager.current));
		}

		[Fact]
		public void TheUpgradeTurnsCoinsIntoHigherTypesAndLeavesCoinDAlone()
		{
			Device.Play();
			var a = BodySpriteFactory.Create<CoinA>(new JVector(0, 25, 0), true);
			var d = BodySpriteFactory.Create<CoinD>(new JVector(8, 25, 0), true);
			var k = BodySpriteFactory.Create<CoinK>(new JVector(-8, 25, 0), true);
			// The upgrade state is run once, directly, with a null argument and outside any
			// effect.
			new CoinUpgradeState(null).Update();

			var coins = App.game.stage.GetCoins();
			// Three coins remain: the same CoinD, one CoinB or CoinC in place of the CoinA, and a
			// CoinK.
			Assert.Equal(3, coins.Count);
			Assert.Contains(d, coins);
			Assert.DoesNotContain(a, coins);
			Assert.Single(coins, c => c is CoinB || c is CoinC);
			Assert.Single(coins, c => c is CoinK);
		}

		[Fact]
		public void ACoinLDropRaisesTheSideWallsForAWhile()
		{
			Device.Play();
			var coin = BodySpriteFactory.Create<CoinL>(new JVector(0, 20, 45), true);
			Assert.True(Device.FrameUntil(() => coin.isDead, 200));
			Wall wall = BodySpriteFactory.sprites.OfType<Wall>().First();
			// The walls must rise above Y = 18 within 600 frames and then sink below -9.9 within
			// 3000 frames.
			Assert.True(Device.FrameUntil(() => wall.body.Position.Y > 18, 600));
			Assert.True(Device.FrameUntil(() => wall.body.Position.Y < -9.9f, 3000));
		}

		[Fact]
		public void EachSpecialCoinDoesItsJobWhenItDrops()
		{
			Device.Play();
			App.game.stockTicket.ticket = 98;
			// The coin is created with false and dropped by calling OnDrop directly; two drops of
			// this one CoinD, starting from 98 tickets, must end at 99.
			var hat = BodySpriteFactory.Create<CoinD>(JVector.Zero, false);
			hat.OnDrop();
			hat.OnDrop();
			Assert.Equal(99, App.game.stockTicket.ticket);

			BodySpriteFactory.Create<CoinE>(JVector.Zero, false).OnDrop();
			BodySpriteFactory.Create<CoinF>(JVector.Zero, false).OnDrop();
			BodySpriteFactory.Create<CoinK>(JVector.Zero, false).OnDrop();
			// CoinE, CoinF and CoinK add the Normal, High and Fever credits in drop order, and
			// none of them changes the coin stock.
			Assert.Equal(new[] { SlotBox.CreditType.Normal, SlotBox.CreditType.High, SlotBox.CreditType.Fever }, App.game.slotBox.credit);
			Assert.Equal(50, App.game.stockCoin.Stock);
		}

		[Fact]
		public void TheLuckyHatUsesATicketForAnEffectOrOpensTheShopWithNone()
		{
			Device.Play();
			App.game.stockTicket.ticket = 1;
			// One frame lets the hat's image reflect the ticket before the hat is tapped.
			Device.Frame();
			Assert.EndsWith("luckyhat_on.png", Device.ImageOf("Image_Luckyhat"));
			Device.TapOn("Image_Luckyhat");
			Assert.Equal(0, App.game.stockTicket.ticket);
			// The save file must exist right after the ticket is used.
			Assert.True(System.IO.File.Exists("/Documents/savedata.dat"));
			Device.Frame();
			Assert.NotNull(App.game.specialEffectManager.current);

			App.game.stockTicket.ticket = 1;
			Device.TapOn("Image_Luckyhat");
			// While that effect still runs, a second tap must leave the ticket unused.
			Assert.Equal(1, App.game.stockTicket.ticket);

			// The effect is waited out without checking the result, so that the tap with no ticket
			// opens the Shop scene.
			Device.FrameUntil(() => App.game.specialEffectManager.current == null, 2000);
			App.game.stockTicket.ticket = 0;
			Device.TapOn("Image_Luckyhat");
			Assert.IsType<Shop>(Device.Scene);
		}

		[Fact]
		public void ACoinTiltedAboutXIsDrawnTiltedTheSameWay()
		{
			// Jitter turns a row vector: (0, 1, 0) * M = (0, cos, sin).
			float c = (float)Math.Cos(0.3), s = (float)Math.Sin(0.3);
			var tilt = new JMatrix { M11 = 1, M22 = c, M23 = s, M32 = -s, M33 = c };
			Matrix4 m = tilt.ToMatrix4();
			// The entries M12, M22, M32 and M13, M23, M33 must hold the images of Y and Z that the
			// Jitter matrix gives, so the coin is drawn with the same tilt.
			Assert.Equal(new[] { 0f, c, s }, new[] { m.M12, m.M22, m.M32 });
			Assert.Equal(new[] { 0f, -s, c }, new[] { m.M13, m.M23, m.M33 });
		}
	}
}
