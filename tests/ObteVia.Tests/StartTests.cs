/*
 * Covers start-up, saving and the free-coin timer. The first test captures console output across a
 * fresh start and the title's frames, then starts again keeping the save. The others use
 * reflection to shorten the private intervals in UserBasicInfo and StockCoin, so timed saves and
 * coin gains happen within a test. Save checks go through the files under /Documents.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ObteVia.Tests
{
	public class StartTests
	{
		[Fact]
		public void AFirstRunCoversThePausedGameWithTheHelpAndALaterRunStartsUnpaused()
		{
			// Output collects what start-up writes, checked below for the device line and the
			// first music played.
			string output = Device.Output(() => {
				Device.Start();
				Assert.IsType<TitleScene>(Device.Scene);
				// The title moves on by itself after about four seconds.
				Device.Frame(252);
			});
			Assert.Contains("This device is ", output);
			Assert.Contains("play bgm:BasicA", output);
			Assert.IsType<GameScene>(Device.Scene);
			// A first run shows the first-help picture over a paused game; tapping it removes the
			// picture and unpauses.
			Assert.NotNull(Device.Find("Image_FirstHelp"));
			Assert.True(App.isGamePause);

			Device.TapOn("Image_FirstHelp");
			Assert.Null(Device.Find("Image_FirstHelp"));
			Assert.False(App.isGamePause);

			// After a save, a start that keeps it plus one tap reaches the game unpaused and
			// without the first help.
			Game.userBasicInfo.Save();
			Device.Start(keepSave: true);
			Device.Tap(480, 272);
			Assert.IsType<GameScene>(Device.Scene);
			Assert.Null(Device.Find("Image_FirstHelp"));
			Assert.False(App.isGamePause);
		}

		[Fact]
		public void TheGameSavesEveryIntervalAndTheSaveLoadsBackWhileATamperedOneIsRefused()
		{
			Device.Play();
			App.game.stockCoin.SetStock(1234);
			App.game.stockTicket.ticket = 7;
			// Zeroing the private save interval makes the next frame write savedata.dat.
			typeof(UserBasicInfo).GetField("interval", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.userBasicInfo, 0.0);
			Assert.False(File.Exists("/Documents/savedata.dat"));
			Device.Frame();
			Assert.True(File.Exists("/Documents/savedata.dat"));
			App.game.stockCoin.SetStock(1);
			App.game.stockTicket.ticket = 0;

			// Load restores the saved 1234 coins and 7 tickets and sets exitDateTime to within a
			// minute of now.
			Game.userBasicInfo.Load();
			Assert.Equal(1234, App.game.stockCoin.Stock);
			Assert.Equal(7, App.game.stockTicket.ticket);
			Assert.True(DateTime.Now - App.game.stockCoin.exitDateTime < TimeSpan.FromMinutes(1));

			// A save cut off between its delete and its move leaves only the temporary file.
			File.Move("/Documents/savedata.dat", "/Documents/temp.dat");
			// With savedata.dat gone, Load falls back to temp.dat, still restores 1234, and leaves
			// a savedata.dat to read below.
			App.game.stockCoin.SetStock(1);
			Game.userBasicInfo.Load();
			Assert.Equal(1234, App.game.stockCoin.Stock);

			byte[] data = File.ReadAllBytes("/Documents/savedata.dat");
			// Flipping one bit of the first byte makes Load refuse the file, so the stock keeps
			// the 1 set just before.
			data[0] ^= 0x10;
			File.WriteAllBytes("/Documents/savedata.dat", data);
			App.game.stockCoin.SetStock(1);
			Game.userBasicInfo.Load();
			Assert.Equal(1, App.game.stockCoin.Stock);
		}

		[Fact]
		public void BelowFiftyAFreeCoinComesEachIntervalAndTimeAwayGrantsUpToFifty()
		{
			var stockCoin = new StockCoin();
			// A 50 ms interval lets an 80 ms sleep between two updates add one coin below fifty
			// (10 to 11), while at 50 no coin is added.
			typeof(StockCoin).GetField("stockInterval", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stockCoin, 50.0);
			stockCoin.SetStock(10);
			stockCoin.Update();
			Thread.Sleep(80);
			stockCoin.Update();
			Assert.Equal(11, stockCoin.Stock);

			stockCoin.SetStock(50);
			stockCoin.Update();
			Thread.Sleep(80);
			stockCoin.Update();
			Assert.Equal(50, stockCoin.Stock);

			var away = new StockCoin();
			away.SetStock(10);
			// Being away 3.5 minutes adds 3 coins (10 to 13), three hours stops at 50, and a stock
			// of 60 is left as it is.
			away.exitDateTime = DateTime.Now.AddMinutes(-3.5);
			away.addCoinFromExitTime();
			Assert.Equal(13, away.Stock);
			away.exitDateTime = DateTime.Now.AddHours(-3);
			away.addCoinFromExitTime();
			Assert.Equal(50, away.Stock);
			away.SetStock(60);
			away.addCoinFromExitTime();
			Assert.Equal(60, away.Stock);
		}
	}
}
