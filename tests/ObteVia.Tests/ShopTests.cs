/*
 * Exercises the shop's purchase flow against the store dialog held in shopLogic. OpenShop goes
 * from the game through the menu to the Shop scene and steps five frames until shopLogic reports
 * Ready. It returns the InAppPurchaseDialog, so a test can set its charges flag or leftover ticket
 * counts before tapping a product. Results are read from the coin and ticket stocks, the message
 * label and the scene and dialog after OK.
 */
using System.IO;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace ObteVia.Tests
{
	public class ShopTests
	{
		/// <summary>The game, its menu, then the shop once the store has told its products and tickets.</summary>
		static InAppPurchaseDialog OpenShop()
		{
			Device.Play();
			Device.TapOn("Image_Menu");
			Device.TapOn("Image_Shop");
			Device.Frame(5);
			Assert.IsType<Shop>(Device.Scene);
			Assert.Equal(ShopLogic.DialogSequence.Ready, App.game.shopLogic.dialogSequence);
			return App.game.shopLogic.dialog;
		}

		static string Message()
		{
			// Reads the text of the message dialog's label.
			return ((Label)Device.Find("Label_1")).Text;
		}

		[Fact]
		public void AnUnpaidPurchaseIsCanceledAddsNothingAndOkReturnsToTheMenu()
		{
			// Without charges set, a coin pack tap ends in a cancel message after two frames, and
			// the stock stays at 50.
			OpenShop();
			Device.TapOn("Image_Coin1");
			Device.Frame(2);
			Assert.IsType<MyStoreMessage>(Device.TopDialog);
			Assert.Equal("Purchase of 100 Coins has been canceled.", Message());
			Assert.Equal(50, App.game.stockCoin.Stock);

			Device.TapOn("Button_1");
			Assert.IsType<GameScene>(Device.Scene);
			Assert.IsType<MenuDialog>(Device.TopDialog);
		}

		[Fact]
		public void APackPastTheHoldingLimitIsRefusedBeforeTheStoreIsAsked()
		{
			OpenShop();
			// At 97 tickets the second ticket pack passes the 99 cap, and at 99950 coins the
			// 100-coin pack would reach 100050, past 99999. Both taps show the limit message, and
			// the store command stays GetTicketInfo.
			App.game.stockTicket.ticket = 97;
			Device.TapOn("Image_Tciket2");
			Assert.Contains("(Max.99)", Message());
			Assert.Equal(InAppPurchaseCommand.GetTicketInfo, App.game.shopLogic.dialog.Command);

			OpenShop();
			App.game.stockCoin.SetStock(99950);
			Device.TapOn("Image_Coin1");
			Assert.Contains("(Max.99999)", Message());
			Assert.Equal(InAppPurchaseCommand.GetTicketInfo, App.game.shopLogic.dialog.Command);
		}

		[Fact]
		public void AChargedPurchaseUsedAtOnceAddsItsCoinsAndSaves()
		{
			// With charges set, the purchase succeeds and offers use now. OK adds 100 coins at
			// once (50 to 150), and a reload after zeroing the stock restores 150, so the use was
			// saved.
			OpenShop().charges = true;
			Device.TapOn("Image_Coin1");
			Device.Frame(2);
			Assert.IsType<MyStoreMessageSuccess>(Device.TopDialog);
			Assert.Contains("Do you want to use now?", Message());

			Device.TapOn("Button_1");
			Assert.Equal(150, App.game.stockCoin.Stock);
			Device.Frame(2);
			Assert.StartsWith("Used 100 Coins.", Message());
			App.game.stockCoin.SetStock(0);
			Game.userBasicInfo.Load();
			Assert.Equal(150, App.game.stockCoin.Stock);

			Device.TapOn("Button_1");
			Assert.IsType<GameScene>(Device.Scene);
			Assert.IsType<MenuDialog>(Device.TopDialog);
		}

		[Fact]
		public void AnUnusedTicketIsOfferedAndUsingItGrantsThePack()
		{
			// One leftover ticket on T00001 makes the tap offer it; using it raises the ticket
			// stock to 1 and leaves the leftover count at 0.
			OpenShop().ProductList["T00001"].ConsumableTicketCount = 1;
			Device.TapOn("Image_Tciket1");
			Assert.StartsWith("Unused 1 Lucky Hat has 1.", Message());
			Device.TapOn("Button_1");
			Device.Frame(2);
			Assert.Equal(1, App.game.stockTicket.ticket);
			Assert.StartsWith("Used 1 Lucky Hat.", Message());
			Assert.Equal(0, App.game.shopLogic.dialog.ProductList["T00001"].ConsumableTicketCount);
		}

		[Fact]
		public void AFailedUseRollsTheGrantedCoinsBack()
		{
			InAppPurchaseDialog store = OpenShop();
			// The leftover is offered, then removed before OK, so the use fails. 300 coins are
			// granted first (50 to 350), the failure message shows after two frames, and one more
			// frame takes the stock back to 50.
			store.ProductList["C00002"].ConsumableTicketCount = 1;
			Device.TapOn("Image_Coin2");
			store.ProductList["C00002"].ConsumableTicketCount = 0;
			Device.TapOn("Button_1");
			Assert.Equal(350, App.game.stockCoin.Stock);
			Device.Frame(2);
			Assert.Equal("You failed to use 300 Coins", Message());
			Device.Frame();
			Assert.Equal(50, App.game.stockCoin.Stock);
		}
	}
}
