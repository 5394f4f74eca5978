/*
 * Drives the menu, help, terms and picture-book screens through the Device helper. Each test
 * starts play, taps named widgets, steps frames, and then checks the current scene, the top
 * dialog, widget image paths and the pause flag in App. OpenMenu and OpenMenuWasShownOn share the
 * check that a MenuDialog is on top. Monster reads an entry from the live user collection, so a
 * test can change it before a screen reads it. Some changes only land after Device.Frame, so
 * asserts placed before and after a frame step show which changes are immediate and which wait a
 * frame.
 */
using System.IO;
using System.Linq;
using Jitter.LinearMath;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace ObteVia.Tests
{
	public class ScreenTests
	{
		/// <summary>
		/// Taps the menu button and fails the test unless a MenuDialog is then the top dialog. It
		/// returns the dialog so callers can watch its events and children.
		/// </summary>
		static MenuDialog OpenMenu()
		{
			Device.TapOn("Image_Menu");
			return Assert.IsType<MenuDialog>(Device.TopDialog);
		}

		[Fact]
		public void TheMenuPausesPlaySwitchesSoundAndMusicOpensTheShopAndCloseResumes()
		{
			Device.Play();
			// The selection marker loads wherever the program runs from.
			Directory.SetCurrentDirectory(Path.GetTempPath());
			MenuDialog menu;
			// The working directory goes back to the root in finally, even if the open fails, so
			// the temporary folder only applies while the menu loads.
			try {
				menu = OpenMenu();
			} finally {
				Directory.SetCurrentDirectory("/");
			}
			// Opening the menu pauses the game, and on first open the shop entry carries the
			// selection marker.
			Assert.True(App.isGamePause);
			Assert.EndsWith("menu_select.png", Device.ImageOf("Image_Select_Shop"));

			// Two taps flip the sound-effect image off and then on again; after both taps
			// SoundManager.enable must be true.
			foreach (string expected in new[] { "SE_off-button.png", "SE_on-button.png" }) {
				Device.TapOn("Image_SE");
				Device.Frame();
				Assert.EndsWith(expected, Device.ImageOf("Image_SE"));
			}
			Assert.True(SoundManager.enable);
			// The music button is checked the same way, but BgmManager.enable must follow each
			// tap: false after the first, true after the second.
			foreach (string expected in new[] { "BGM_off-button.png", "BGM_on-button.png" }) {
				Device.TapOn("Image_BGM");
				Device.Frame();
				Assert.Equal(expected == "BGM_on-button.png", BgmManager.enable);
				Assert.EndsWith(expected, Device.ImageOf("Image_BGM"));
			}

			// The pictures stay while the hide effect plays and are released once it is hidden.
			int picturesWhileHiding = 0;
			// The handler counts ImageBoxes that still hold an image when Hiding fires; the count
			// is only read after the dialog has closed.
			menu.Hiding += (sender, e) => picturesWhileHiding = menu.Children.OfType<ImageBox>().Count(box => box.Image != null);
			// Tapping the back area closes the menu at once and unpauses the game.
			Device.TapOn("Image_Back_Area");
			Assert.Null(Device.TopDialog);
			Assert.False(App.isGamePause);
			Assert.True(picturesWhileHiding > 0);
			Assert.All(menu.Children.OfType<ImageBox>(), box => Assert.Null(box.Image));

			// Help moves the marker from shop to help, but the scene stays GameScene until the
			// next frame, after which Help is shown with no dialog on top.
			OpenMenu();
			Device.TapOn("Image_Help");
			Assert.Null(Device.ImageOf("Image_Select_Shop"));
			Assert.EndsWith("menu_select.png", Device.ImageOf("Image_Select_Help"));
			Assert.IsType<GameScene>(Device.Scene);
			Device.Frame();
			Assert.IsType<Help>(Device.Scene);
			Assert.Null(Device.TopDialog);
		}

		[Fact]
		public void HelpPagesThroughFivePicturesAndBackReturnsToTheMenu()
		{
			Device.Play();
			OpenMenu();
			Device.TapOn("Image_Help");
			Device.Frame();
			// Help opens on page one with the previous-page area hidden.
			Assert.EndsWith("help_01.png", Device.ImageOf("ImageBox_1"));
			Assert.False(Device.Find("Image_Before_Area").Visible);
			// Each next tap shows the following picture, up to help_05, where the next area is
			// hidden.
			for (int page = 2; page <= 5; page++) {
				Device.TapOn("Image_Next_Area");
				Assert.EndsWith("help_0" + page + ".png", Device.ImageOf("ImageBox_1"));
			}
			Assert.False(Device.Find("Image_Next_Area").Visible);
			// One tap back from page five shows page four.
			Device.TapOn("Image_Before_Area");
			Assert.EndsWith("help_04.png", Device.ImageOf("ImageBox_1"));

			// Leaving help returns to the game with the menu reopened and its marker on Help.
			Device.TapOn("Image_Back_Area");
			Assert.IsType<GameScene>(Device.Scene);
			OpenMenuWasShownOn("Image_Select_Help");
		}

		/// <summary>
		/// Asserts that a MenuDialog is on top and that the named marker shows menu_select.png,
		/// which tells which entry the menu kept on return.
		/// </summary>
		static void OpenMenuWasShownOn(string selected)
		{
			Assert.IsType<MenuDialog>(Device.TopDialog);
			Assert.EndsWith("menu_select.png", Device.ImageOf(selected));
		}

		/// <summary>
		/// Each button opens a Kiyaku scene whose label shows the whole named text file and is at
		/// least as tall as its scroll panel. Back returns to the menu with the marker on the shop
		/// entry, not on the tapped button.
		/// </summary>
		[Theory]
		[InlineData("Image_Kiyaku", "terms.txt")]
		[InlineData("Image_Toiawase", "contact.txt")]
		[InlineData("Image_policy", "privacy.txt")]
		public void TermsContactAndPrivacyShowTheirFileAndBackReturnsToTheMenu(string button, string file)
		{
			Device.Play();
			OpenMenu();
			Device.TapOn(button);
			Assert.IsType<Kiyaku>(Device.Scene);
			var label = (Label)Device.Find("label_1");
			Assert.Equal(File.ReadAllText("/Application/assets/text/" + file), label.Text);
			Assert.True(label.Height >= Device.Find("ScrollPanel_1").Height);

			Device.TapOn("Image_Back_Area");
			Assert.IsType<GameScene>(Device.Scene);
			OpenMenuWasShownOn("Image_Select_Shop");
		}

		/// <summary>
		/// Single fails the test if no entry, or more than one, has the given id.
		/// </summary>
		static UserDictionaly Monster(int id)
		{
			return App.game.myData.userCollection.UserDictionaryList.Single(d => d.Id == id);
		}

		[Fact]
		public void ThePictureBookPagesShowsCollectedMonstersAndOpensTheirPage()
		{
			Device.Play();
			// Marking monster 11 as owned and new before opening the book lets its slot show the
			// open picture and the NEW tag.
			Monster(11).Possession = true;
			Monster(11).IsNew = true;
			Device.TapOn("Image_Dict");
			Assert.IsType<Dictionary>(Device.Scene);
			Assert.True(App.isGamePause);
			// Page one hides the previous area. Last jumps to page five, which hides next and slot
			// Y7. First followed by next then lands on page two.
			Assert.EndsWith("page_no_01.png", Device.ImageOf("Image_PageRight"));
			Assert.False(Device.Find("Image_Before_Area").Visible);
			Device.TapOn("Image_Last_Area");
			Assert.EndsWith("page_no_05.png", Device.ImageOf("Image_PageRight"));
			Assert.False(Device.Find("Image_Next_Area").Visible);
			Assert.False(Device.Find("Image_Y7").Visible);
			Device.TapOn("Image_First_Area");
			Device.TapOn("Image_Next_Area");
			Assert.EndsWith("page_no_02.png", Device.ImageOf("Image_PageRight"));

			// On page two, slot 1 shows a closed picture with no tag, and tapping it stays in the
			// book; slot 3 shows monster 11 open with NEW.
			Assert.EndsWith("09_close.png", Device.ImageOf("Image_Y1"));
			Assert.Null(Device.ImageOf("Image_Z1"));
			Assert.EndsWith("11_open.png", Device.ImageOf("Image_Y3"));
			Assert.EndsWith("zukan_NEW.png", Device.ImageOf("Image_Z3"));
			Device.TapOn("Image_Y1");
			Assert.IsType<Dictionary>(Device.Scene);

			// Opening an owned monster's page saves it as no longer new: a fresh UserData loading
			// the dictionary reads it owned and not new.
			Device.TapOn("Image_Y3");
			Assert.IsType<DictionaryDetail>(Device.Scene);
			Assert.EndsWith("sce_kaibutsu_11.png", Device.ImageOf("ImageBox_Normal"));
			var saved = new UserData();
			saved.LoadUserDictionary();
			Assert.True(saved.userCollection.UserDictionaryList.Single(d => d.Id == 11).Possession);
			Assert.False(saved.userCollection.UserDictionaryList.Single(d => d.Id == 11).IsNew);

			// Back keeps page two and drops the NEW tag; a second back leaves the book and
			// unpauses the game.
			Device.TapOn("Image_Back_Area");
			Assert.IsType<Dictionary>(Device.Scene);
			Assert.EndsWith("page_no_02.png", Device.ImageOf("Image_PageRight"));
			Assert.Null(Device.ImageOf("Image_Z3"));
			Device.TapOn("Image_Back_Area");
			Assert.IsType<GameScene>(Device.Scene);
			Assert.False(App.isGamePause);
		}

		[Fact]
		public void ThePictureBookOpenedFromTheMenuReturnsToTheMenu()
		{
			Device.Play();
			OpenMenu();
			// Opened from the menu, the book needs one frame to appear, and back reopens the menu
			// with its marker on the book entry.
			Device.TapOn("Image_Dict");
			Device.Frame();
			Assert.IsType<Dictionary>(Device.Scene);
			Device.TapOn("Image_Back_Area");
			Assert.IsType<GameScene>(Device.Scene);
			OpenMenuWasShownOn("Image_Select_Dict");
		}

		[Fact]
		public void AMonsterCoinCollectsAMonsterAndTheGameShowsNewUntilItsPageIsSeen()
		{
			Device.Play();
			// A CoinJ created above the field is stepped for up to 200 frames until it is dead.
			// Collecting it pauses the game under a detail dialog for the one monster that is now
			// owned.
			var coin = BodySpriteFactory.Create<CoinJ>(new JVector(0, 20, 45), true);
			Assert.True(Device.FrameUntil(() => coin.isDead, 200));
			Assert.IsType<DictionaryDetailDialog>(Device.TopDialog);
			Assert.True(App.isGamePause);
			UserDictionaly monster = App.game.myData.userCollection.UserDictionaryList.Single(d => d.Possession);
			Assert.True(monster.IsNew);
			Assert.EndsWith("sce_kaibutsu_" + monster.Id.ToString("00") + ".png", Device.ImageOf("ImageBox_2"));
			// Tapping the picture closes the dialog and unpauses the game, while the game screen
			// keeps a NEW tag.
			Device.TapOn("ImageBox_2");
			Assert.Null(Device.TopDialog);
			Assert.False(App.isGamePause);
			Assert.EndsWith("zukan_NEW.png", Device.ImageOf("Image_New"));

			// Every monster collected: a monster coin brings no new one and no popup.
			App.game.myData.userCollection.UserDictionaryList.ForEach(d => d.Possession = true);
			// OnDrop is called directly on both coin kinds, and with nothing left to collect
			// neither one opens a dialog.
			BodySpriteFactory.Create<CoinI>(JVector.Zero, false).OnDrop();
			BodySpriteFactory.Create<CoinJ>(JVector.Zero, false).OnDrop();
			Assert.Null(Device.TopDialog);

			// After GetMonsterInfo for the collected monster and one frame, the game screen's NEW
			// tag is gone.
			App.game.myData.GetMonsterInfo(monster.Id);
			Device.Frame();
			Assert.Null(Device.ImageOf("Image_New"));
		}
	}
}
