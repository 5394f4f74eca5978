/*
 * Shows a paged collection screen of monster slots: eight per page over five pages, with ids
 * running up to 39. The constructor builds the widgets, lays them out, attaches tap detectors and
 * draws the first page. Each page change goes through setDictionaryPage, which first frees the
 * slot, badge and page-number images with RemoveImagePerPage. It then redraws every slot from
 * App.game.myData.userCollection.UserDictionaryList and shows or hides the navigation buttons. A
 * tap on an opened monster stores that monster's info and switches to DictionaryDetail; a tap on
 * the back area returns either to MenuDialog or to the paused game, depending on isMenuDialog.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;

namespace ObteVia
{
	public class Dictionary : CPScene
	{
		/// <summary>
		/// Matches the eight Image_Y/Image_Z pairs; used both to map an id to its page and slot and
		/// to rebuild an id from a tapped slot.
		/// </summary>
		private const int imageNumberPerPage = 8;
		/// <summary>
		/// Five pages of eight give 40 slots for ids 1..39, so page 5 holds ids 33..39 and its
		/// eighth slot never receives an image.
		/// </summary>
		private const int imagePageMax = 5;
		/// <summary>
		/// Ids above this are skipped when drawing, and this id gets its own image rule on the last
		/// page.
		/// </summary>
		private const int lastId = 39;

		private ImageBox ImageBox_1;
		private ImageBox Image_Back;
		private ImageBox Image_Y1;
		private ImageBox Image_Y2;
		private ImageBox Image_Y3;
		private ImageBox Image_Y4;
		private ImageBox Image_Y5;
		private ImageBox Image_Y6;
		private ImageBox Image_Y7;
		private ImageBox Image_Y8;
		private ImageBox Image_Before;
		private ImageBox Image_Next;
		private ImageBox Image_First;
		private ImageBox Image_Last;
		private ImageBox Image_PageRight;
		private ImageBox Image_Z1;
		private ImageBox Image_Z2;
		private ImageBox Image_Z3;
		private ImageBox Image_Z4;
		private ImageBox Image_Z5;
		private ImageBox Image_Z6;
		private ImageBox Image_Z7;
		private ImageBox Image_Z8;
		private ImageBox Image_Back_Area;
		private ImageBox Image_Before_Area;
		private ImageBox Image_Next_Area;
		private ImageBox Image_First_Area;
		private ImageBox Image_Last_Area;

		/// <summary>
		/// Index i in both lists is the same on-screen slot, so one slot index picks a monster box
		/// and its badge box together.
		/// </summary>
		private List<ImageBox> monsterImageBoxes;
		private List<ImageBox> badgeImageBoxes;

		private TapGestureDetector backTapGesture;
		private TapGestureDetector beforeTapGesture;
		private TapGestureDetector nextTapGesture;
		private TapGestureDetector firstTapGesture;
		private TapGestureDetector lastTapGesture;
		private TapGestureDetector imageTapGesture1;
		private TapGestureDetector imageTapGesture2;
		private TapGestureDetector imageTapGesture3;
		private TapGestureDetector imageTapGesture4;
		private TapGestureDetector imageTapGesture5;
		private TapGestureDetector imageTapGesture6;
		private TapGestureDetector imageTapGesture7;
		private TapGestureDetector imageTapGesture8;

		/// <summary>
		/// Set once in the constructor; it picks where the back button goes and is passed on to
		/// DictionaryDetail.
		/// </summary>
		private bool isMenuDialog;
		/// <summary>
		/// One-based page number, kept in 1..imagePageMax only by the button visibility rules in
		/// setDictionaryPage.
		/// </summary>
		private int currentPage = 1;

		/// <summary>
		/// The Name values set here are matched as strings by PageTapEventHandler,
		/// ImageTapEventHandler and RemoveImagePerPage, so renaming a widget changes how it
		/// behaves.
		/// </summary>
		private void InitializeWidget ()
		{
			ImageBox_1 = new ImageBox ();
			ImageBox_1.Name = "ImageBox_1";
			Image_Back = new ImageBox ();
			Image_Back.Name = "Image_Back";
			Image_Y1 = new ImageBox ();
			Image_Y1.Name = "Image_Y1";
			Image_Y2 = new ImageBox ();
			Image_Y2.Name = "Image_Y2";
			Image_Y3 = new ImageBox ();
			Image_Y3.Name = "Image_Y3";
			Image_Y4 = new ImageBox ();
			Image_Y4.Name = "Image_Y4";
			Image_Y5 = new ImageBox ();
			Image_Y5.Name = "Image_Y5";
			Image_Y6 = new ImageBox ();
			Image_Y6.Name = "Image_Y6";
			Image_Y7 = new ImageBox ();
			Image_Y7.Name = "Image_Y7";
			Image_Y8 = new ImageBox ();
			Image_Y8.Name = "Image_Y8";
			Image_Before = new ImageBox ();
			Image_Before.Name = "Image_Before";
			Image_Next = new ImageBox ();
			Image_Next.Name = "Image_Next";
			Image_First = new ImageBox ();
			Image_First.Name = "Image_First";
			Image_Last = new ImageBox ();
			Image_Last.Name = "Image_Last";
			Image_PageRight = new ImageBox ();
			Image_PageRight.Name = "Image_PageRight";
			Image_Z1 = new ImageBox ();
			Image_Z1.Name = "Image_Z1";
			Image_Z2 = new ImageBox ();
			Image_Z2.Name = "Image_Z2";
			Image_Z3 = new ImageBox ();
			Image_Z3.Name = "Image_Z3";
			Image_Z4 = new ImageBox ();
			Image_Z4.Name = "Image_Z4";
			Image_Z5 = new ImageBox ();
			Image_Z5.Name = "Image_Z5";
			Image_Z6 = new ImageBox ();
			Image_Z6.Name = "Image_Z6";
			Image_Z7 = new ImageBox ();
			Image_Z7.Name = "Image_Z7";
			Image_Z8 = new ImageBox ();
			Image_Z8.Name = "Image_Z8";
			Image_Back_Area = new ImageBox ();
			Image_Back_Area.Name = "Image_Back_Area";
			Image_Before_Area = new ImageBox ();
			Image_Before_Area.Name = "Image_Before_Area";
			Image_Next_Area = new ImageBox ();
			Image_Next_Area.Name = "Image_Next_Area";
			Image_First_Area = new ImageBox ();
			Image_First_Area.Name = "Image_First_Area";
			Image_Last_Area = new ImageBox ();
			Image_Last_Area.Name = "Image_Last_Area";

			monsterImageBoxes = new List<ImageBox> {
				Image_Y1, Image_Y2, Image_Y3, Image_Y4,
				Image_Y5, Image_Y6, Image_Y7, Image_Y8
			};
			badgeImageBoxes = new List<ImageBox> {
				Image_Z1, Image_Z2, Image_Z3, Image_Z4,
				Image_Z5, Image_Z6, Image_Z7, Image_Z8
			};

			// The frame and button images are loaded again on every Showing; RemoveImagePerPage
			// never releases them, only the slot and page-number images.
			Showing += (sender, e) => {
				ImageBox_1.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/monster_zukan_base.png"));
				Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/zukan_back-button.png"));
				Image_Before.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/zukan_left-button.png"));
				Image_Next.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/zukan_right-button.png"));
				Image_First.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/to_firstpage-button.png"));
				Image_Last.Image = new ImageAsset(Language.name("/Application/assets/images/dictionary/to_lastpage-button.png"));
			};

			Image_Y1.Image = null;
			Image_Y2.Image = null;
			Image_Y3.Image = null;
			Image_Y4.Image = null;
			Image_Y5.Image = null;
			Image_Y6.Image = null;
			Image_Y7.Image = null;
			Image_Y8.Image = null;
			Image_PageRight.Image = null;
			Image_Z1.Image = null;
			Image_Z2.Image = null;
			Image_Z3.Image = null;
			Image_Z4.Image = null;
			Image_Z5.Image = null;
			Image_Z6.Image = null;
			Image_Z7.Image = null;
			Image_Z8.Image = null;
			// The Area boxes keep no image: they are invisible hit areas that carry the tap
			// detectors and are larger than the buttons drawn beneath them.
			Image_Back_Area.Image = null;
			Image_Before_Area.Image = null;
			Image_Next_Area.Image = null;
			Image_First_Area.Image = null;
			Image_Last_Area.Image = null;

			RootWidget.AddChildLast (ImageBox_1);
			RootWidget.AddChildLast (Image_Back);
			RootWidget.AddChildLast (Image_Y1);
			RootWidget.AddChildLast (Image_Y2);
			RootWidget.AddChildLast (Image_Y3);
			RootWidget.AddChildLast (Image_Y4);
			RootWidget.AddChildLast (Image_Y5);
			RootWidget.AddChildLast (Image_Y6);
			RootWidget.AddChildLast (Image_Y7);
			RootWidget.AddChildLast (Image_Y8);
			RootWidget.AddChildLast (Image_Before);
			RootWidget.AddChildLast (Image_Next);
			RootWidget.AddChildLast (Image_First);
			RootWidget.AddChildLast (Image_Last);
			RootWidget.AddChildLast (Image_PageRight);
			RootWidget.AddChildLast (Image_Z1);
			RootWidget.AddChildLast (Image_Z2);
			RootWidget.AddChildLast (Image_Z3);
			RootWidget.AddChildLast (Image_Z4);
			RootWidget.AddChildLast (Image_Z5);
			RootWidget.AddChildLast (Image_Z6);
			RootWidget.AddChildLast (Image_Z7);
			RootWidget.AddChildLast (Image_Z8);
			RootWidget.AddChildLast (Image_Back_Area);
			RootWidget.AddChildLast (Image_Before_Area);
			RootWidget.AddChildLast (Image_Next_Area);
			RootWidget.AddChildLast (Image_First_Area);
			RootWidget.AddChildLast (Image_Last_Area);

			// Must run after every widget is in RootWidget, because its last pass rescales the Y
			// position of each ImageBox child.
			SetWidgetLayout ();
		}

		public Dictionary (int currentNum = 0, bool isMenuDialog = false): base()
		{
			// Zero means no monster was preselected, so the page stays 1; otherwise, for example,
			// currentNum 17 gives (16 / 8) + 1 = page 3 and 39 gives page 5.
			if (currentNum != 0) {
				currentPage = ((currentNum - 1) / imageNumberPerPage) + 1;
			}
			// Widgets must exist before the detectors are attached to them. Page-change taps go to
			// the Area boxes, while monster taps go straight to the Image_Y boxes.
			InitializeWidget ();
			backTapGesture = new TapGestureDetector ();
			backTapGesture.TapDetected += BackTapEventHandler;
			Image_Back_Area.AddGestureDetector (backTapGesture);

			beforeTapGesture = new TapGestureDetector ();
			beforeTapGesture.TapDetected += PageTapEventHandler;
			Image_Before_Area.AddGestureDetector (beforeTapGesture);

			nextTapGesture = new TapGestureDetector ();
			nextTapGesture.TapDetected += PageTapEventHandler;
			Image_Next_Area.AddGestureDetector (nextTapGesture);

			firstTapGesture = new TapGestureDetector ();
			firstTapGesture.TapDetected += PageTapEventHandler;
			Image_First_Area.AddGestureDetector (firstTapGesture);

			lastTapGesture = new TapGestureDetector ();
			lastTapGesture.TapDetected += PageTapEventHandler;
			Image_Last_Area.AddGestureDetector (lastTapGesture);

			imageTapGesture1 = new TapGestureDetector ();
			imageTapGesture1.TapDetected += ImageTapEventHandler;
			Image_Y1.AddGestureDetector (imageTapGesture1);

			imageTapGesture2 = new TapGestureDetector ();
			imageTapGesture2.TapDetected += ImageTapEventHandler;
			Image_Y2.AddGestureDetector (imageTapGesture2);

			imageTapGesture3 = new TapGestureDetector ();
			imageTapGesture3.TapDetected += ImageTapEventHandler;
			Image_Y3.AddGestureDetector (imageTapGesture3);

			imageTapGesture4 = new TapGestureDetector ();
			imageTapGesture4.TapDetected += ImageTapEventHandler;
			Image_Y4.AddGestureDetector (imageTapGesture4);

			imageTapGesture5 = new TapGestureDetector ();
			imageTapGesture5.TapDetected += ImageTapEventHandler;
			Image_Y5.AddGestureDetector (imageTapGesture5);

			imageTapGesture6 = new TapGestureDetector ();
			imageTapGesture6.TapDetected += ImageTapEventHandler;
			Image_Y6.AddGestureDetector (imageTapGesture6);

			imageTapGesture7 = new TapGestureDetector ();
			imageTapGesture7.TapDetected += ImageTapEventHandler;
			Image_Y7.AddGestureDetector (imageTapGesture7);

			imageTapGesture8 = new TapGestureDetector ();
			imageTapGesture8.TapDetected += ImageTapEventHandler;
			Image_Y8.AddGestureDetector (imageTapGesture8);

			this.isMenuDialog = isMenuDialog;
			// Drawing comes last so that the widgets, the page and isMenuDialog are all set first.
			setDictionaryPage ();
		}
		//ページ遷移共通
		private void PageTapEventHandler(object sender, TapEventArgs e)
		{
			// No bounds check is made here; the page stays in range because setDictionaryPage
			// hides the Before and First areas on page 1 and the Next and Last areas on the last
			// page.
			switch ( e.Source.Name ) {
			case "Image_Next_Area":
				++currentPage;
				break;
			case "Image_Before_Area":
				--currentPage;
				break;
			case "Image_First_Area":
				currentPage = 1;
				break;
			case "Image_Last_Area":
				currentPage = imagePageMax;
				break;
			}
			setDictionaryPage();
		}

		//39のモンスター画像切り替え
		private void SetLastMonsterImage(UserDictionaly item) {
			// Only delegates; the special drawing for id 39 is decided inside SetMonsterImage.
			SetMonsterImage (item);
		}

		//モンスター画像切り替え
		private void SetMonsterImage(UserDictionaly item) {
			// Accepts only ids on the current page. On page 5 that is 32 < id <= 40, further cut
			// to id <= 39, so ids 33..39 pass.
			if ((currentPage - 1) * imageNumberPerPage < item.Id && item.Id <= currentPage * imageNumberPerPage && item.Id <= lastId) {
				// Zero-based slot within the page, e.g. id 11 gives (10 % 8) = 2, the third box
				// Image_Y3.
				int slotIndex = (item.Id - 1) % imageNumberPerPage;
				ImageBox MonsterImageBox = monsterImageBoxes [slotIndex];
				ImageBox BadgeImageBox = badgeImageBoxes [slotIndex];

				// On the last page, slot 6 holds id 39 (38 % 8 = 6). It always loads the open
				// image and is hidden instead of shown with a closed image when the monster isn't
				// owned.
				if (currentPage == imagePageMax && slotIndex == 6) {
					//39モンスター
					MonsterImageBox.Image = new ImageAsset(
						Language.name("/Application/assets/images/dictionary/" + lastId + "_open.png")
					);
					//非表示
					MonsterImageBox.Visible = item.Possession; 
				} else {
					//0埋め　01.png 
					MonsterImageBox.Image = new ImageAsset(
						item.Possession ? 
						Language.name("/Application/assets/images/dictionary/"+item.Id.ToString().PadLeft(2, '0')+"_open.png"):
						Language.name("/Application/assets/images/dictionary/"+item.Id.ToString().PadLeft(2, '0')+"_close.png")
					);
					//表示
					MonsterImageBox.Visible = true;
				}
				//New
				if (item.IsNew && item.Possession) {
					// The badge is only set here, never cleared; RemoveImagePerPage has already
					// nulled every badge before the page is redrawn.
					BadgeImageBox.Image = new ImageAsset(
						Language.name("/Application/assets/images/dictionary/zukan_NEW.png")
					);
				}
			}
		}

		//ページ値の更新
		private void setDictionaryPage ()
		{
			// Clearing first matters: SetMonsterImage writes only the slots that have a matching
			// item on this page, so any other slot, like the eighth slot on page 5, is left with a
			// null image.
			RemoveImagePerPage ();

			// Every item in the whole list is offered; SetMonsterImage drops those that are not on
			// the current page.
			foreach (UserDictionaly item in App.game.myData.userCollection.UserDictionaryList) {
				if (item.Id == lastId) {
					SetLastMonsterImage (item);
				} else {
					SetMonsterImage (item);
				}
			}
			//セット結果
			if (currentPage == 1) {
				Image_Before.Visible = false;
				Image_First.Visible = false;
				Image_Last.Visible = true;
				Image_Next.Visible = true;
				Image_Before_Area.Visible = false;
				Image_First_Area.Visible = false;
				Image_Last_Area.Visible = true;
				Image_Next_Area.Visible = true;
			} else if (currentPage == imagePageMax) {
				Image_Before.Visible = true;
				Image_First.Visible = true;
				Image_Last.Visible = false;
				Image_Next.Visible = false;
				Image_Before_Area.Visible = true;
				Image_First_Area.Visible = true;
				Image_Last_Area.Visible = false;
				Image_Next_Area.Visible = false;
			} else {
				Image_Before.Visible = true;
				Image_First.Visible = true;
				Image_Last.Visible = true;
				Image_Next.Visible = true;
				Image_Before_Area.Visible = true;
				Image_First_Area.Visible = true;
				Image_Last_Area.Visible = true;
				Image_Next_Area.Visible = true;
			}


			// Zero-padded page image, e.g. page 3 loads page_no_03.png; the previous one was
			// disposed by RemoveImagePerPage.
			Image_PageRight.Image = new ImageAsset(
				Language.name("/Application/assets/images/dictionary/page_no_" + currentPage.ToString().PadLeft(2, '0') + ".png")
			);
		}

		//戻るボタンタップ時
		private void BackTapEventHandler (object sender, TapEventArgs e)
		{
			// App.SetupUI runs on both paths, before the menu is reopened or the game is unpaused.
			App.SetupUI ();
			// Reopens the menu with the dictionary entry selected and leaves the pause flag
			// unchanged.
			if (isMenuDialog) {
				MenuDialog menu = new MenuDialog (MenuDialog.SelectedItem.Dict);
				menu.Show ();
				return;
			}

			App.isGamePause = false;
		}
		//モンスター画像タップ時
		private void ImageTapEventHandler (object sender, TapEventArgs e)
		{
			ImageBox image = e.Source as ImageBox;
			// A slot with no image is empty, e.g. the eighth slot on the last page after
			// RemoveImagePerPage.
			if (image.Image == null) {
				return;
			}
			// Monsters that are not owned show a _close.png image, so checking the file path keeps
			// taps on them from opening the detail screen.
			if (image.Image.FilePath.Contains ("close")) {
				return;
			}
			//前画面のメモリを解放
			Clean ();

			int id = 0;
			if (image.Name == "Image_Y_Last") {
				id = lastId;
			} else {
				// Rebuilds the id from the box name: "Image_Y3".Remove(0, 7) is "3", and on page 2
				// that gives 8 + 3 = 11. This depends on the seven-character "Image_Y" prefix
				// followed by a single digit.
				int slotNumber = int.Parse (e.Source.Name.Remove (0, 7));
				id = ((currentPage - 1) * imageNumberPerPage) + slotNumber;
			}
			//表示情報更新
			App.game.myData.GetMonsterInfo (id);
			App.game.myData.SaveUserDictionary (App.game.myData.userCollection);
			// isMenuDialog is passed on, so the detail screen can lead back the same way.
			UISystem.SetScene (new DictionaryDetail(id, isMenuDialog));
		}
		public void SetWidgetLayout(){
			// Reference height for the layout; positions below are given in a 960 x 544 design
			// space.
			float BaseScreenHeight = 544;

			DesignWidth = 960;
			// Height follows the device aspect ratio, e.g. a 960 x 544 App size gives 544 and
			// Scaling 1.
			DesignHeight = DesignWidth * App.Height / App.Width;
			float Scaling = DesignHeight / BaseScreenHeight;

			//背面
			ImageBox_1.SetPosition (0, 0);
			ImageBox_1.SetSize (DesignWidth, DesignHeight);
			ImageBox_1.Anchors = Anchors.None;
			ImageBox_1.Visible = true;

			//戻る
			Image_Back.SetPosition (17, 17);
			Image_Back.SetSize (50, 50);
			Image_Back.Anchors = Anchors.None;
			Image_Back.Visible = true;

			//モンスター画像1
			Image_Y1.SetPosition (125, 110);
			Image_Y1.SetSize (161, 179);
			Image_Y1.Anchors = Anchors.None;
			Image_Y1.Visible = true;

			//モンスター画像2
			Image_Y2.SetPosition (311, 110);
			Image_Y2.SetSize (161, 179);
			Image_Y2.Anchors = Anchors.None;
			Image_Y2.Visible = true;

			//モンスター画像3
			Image_Y3.SetPosition (497, 110);
			Image_Y3.SetSize (161, 179);
			Image_Y3.Anchors = Anchors.None;
			Image_Y3.Visible = true;

			//モンスター画像4
			Image_Y4.SetPosition (682, 110);
			Image_Y4.SetSize (161, 179);
			Image_Y4.Anchors = Anchors.None;
			Image_Y4.Visible = true;

			//モンスター画像5
			Image_Y5.SetPosition (125, 300);
			Image_Y5.SetSize (161, 179);
			Image_Y5.Anchors = Anchors.None;
			Image_Y5.Visible = true;

			//モンスター画像6
			Image_Y6.SetPosition (311, 300);
			Image_Y6.SetSize (161, 179);
			Image_Y6.Anchors = Anchors.None;
			Image_Y6.Visible = true;

			//モンスター画像7
			Image_Y7.SetPosition (497, 300);
			Image_Y7.SetSize (161, 179);
			Image_Y7.Anchors = Anchors.None;
			Image_Y7.Visible = true;

			//モンスター画像8
			Image_Y8.SetPosition (682, 300);
			Image_Y8.SetSize (161, 179);
			Image_Y8.Anchors = Anchors.None;
			Image_Y8.Visible = true;

			//戻るボタン
			Image_Before.SetPosition (5, 213);
			Image_Before.SetSize (60.6f, 109.8f);
			Image_Before.Anchors = Anchors.None;
			Image_Before.Visible = true;

			//進むボタン
			Image_Next.SetPosition (896, 213);
			Image_Next.SetSize (60.6f, 109.8f);
			Image_Next.Anchors = Anchors.None;
			Image_Next.Visible = true;

			//1ページへボタン
			Image_First.SetPosition (10, 485);
			Image_First.SetSize (100, 50);
			Image_First.Anchors = Anchors.None;
			Image_First.Visible = true;

			//5ページへボタン
			Image_Last.SetPosition (850, 485);
			Image_Last.SetSize (100, 50);
			Image_Last.Anchors = Anchors.None;
			Image_Last.Visible = true;

			//ページ番号
			Image_PageRight.SetPosition (700, 60);
			Image_PageRight.SetSize (85, 28);
			Image_PageRight.Anchors = Anchors.None;
			Image_PageRight.Visible = true;

			//Image_Z1
			Image_Z1.SetPosition (167, 102);
			Image_Z1.SetSize (77, 30);
			Image_Z1.Anchors = Anchors.None;
			Image_Z1.Visible = true;

			//Image_Z2
			Image_Z2.SetPosition (353, 102);
			Image_Z2.SetSize (77, 30);
			Image_Z2.Anchors = Anchors.None;
			Image_Z2.Visible = true;

			//Image_Z3
			Image_Z3.SetPosition (539, 102);
			Image_Z3.SetSize (77, 30);
			Image_Z3.Anchors = Anchors.None;
			Image_Z3.Visible = true;

			//Image_Z4
			Image_Z4.SetPosition (725, 102);
			Image_Z4.SetSize (77, 30);
			Image_Z4.Anchors = Anchors.None;
			Image_Z4.Visible = true;

			//Image_Z5
			Image_Z5.SetPosition (167, 292);
			Image_Z5.SetSize (77, 30);
			Image_Z5.Anchors = Anchors.None;
			Image_Z5.Visible = true;

			//Image_Z6
			Image_Z6.SetPosition (353, 292);
			Image_Z6.SetSize (77, 30);
			Image_Z6.Anchors = Anchors.None;
			Image_Z6.Visible = true;

			//Image_Z7
			Image_Z7.SetPosition (539, 292);
			Image_Z7.SetSize (77, 30);
			Image_Z7.Anchors = Anchors.None;
			Image_Z7.Visible = true;

			//Image_Z8
			Image_Z8.SetPosition (725, 292);
			Image_Z8.SetSize (77, 30);
			Image_Z8.Anchors = Anchors.None;
			Image_Z8.Visible = true;

			//戻る押下範囲
			Image_Back_Area.SetPosition (2, 2);
			Image_Back_Area.SetSize (80, 80);
			Image_Back_Area.Anchors = Anchors.None;
			Image_Back_Area.Visible = true;

			//戻るボタン押下範囲
			Image_Before_Area.SetPosition (0, 198);
			Image_Before_Area.SetSize (80, 140);
			Image_Before_Area.Anchors = Anchors.None;
			Image_Before_Area.Visible = true;

			//進むボタン押下範囲
			Image_Next_Area.SetPosition (880, 198);
			Image_Next_Area.SetSize (80, 140);
			Image_Next_Area.Anchors = Anchors.None;
			Image_Next_Area.Visible = true;

			//1ページへボタン押下範囲
			Image_First_Area.SetPosition (0, 474);
			Image_First_Area.SetSize (150, 70);
			Image_First_Area.Anchors = Anchors.None;
			Image_First_Area.Visible = true;

			//5ページへボタン押下範囲
			Image_Last_Area.SetPosition (810, 474);
			Image_Last_Area.SetSize (150, 70);
			Image_Last_Area.Anchors = Anchors.None;
			Image_Last_Area.Visible = true;

			// Only Y positions are scaled; X positions and sizes stay in the 960-wide design
			// units. This pass reaches every ImageBox child, including the background and the Area
			// boxes.
			if (Scaling != 0) {
				foreach (Widget Item in RootWidget.Children) {
					if (Item is ImageBox) {
						ImageBox ImageWidget = Item as ImageBox;
						ImageWidget.SetPosition (ImageWidget.X, ImageWidget.Y * Scaling);
					}
				}
			}
		}

		//指定したページ分のモンスター画像のメモリ解放
		private void RemoveImagePerPage(){
			// Only the slot, badge and page-number images are released; the frame and button
			// images set on Showing stay loaded.
			foreach (Widget Item in RootWidget.Children) {
				if (Item is ImageBox) {
					if (Item.Name.StartsWith("Image_Y")
						|| Item.Name.StartsWith("Image_Z") 
						|| Item == Image_PageRight
					){
						ImageBox ImageWidget = Item as ImageBox;
						if(ImageWidget.Image!=null){
							// Each image is unloaded from the cache, disposed and nulled; the null
							// is what marks a slot as empty for SetMonsterImage and
							// ImageTapEventHandler.
							ImageWidget.Image.UnloadFromCache ();
							ImageWidget.Image.Dispose ();
							ImageWidget.Image = null;
						}
					}
				}
			}
			// Forces a garbage collection after the images are disposed; this runs on every page
			// change and at construction.
			System.GC.Collect ();
		}
	}
}
