/*
 * Builds and drives the in-game overlay around the slot play: the coin counter and its lamps, the
 * lucky-hat button and its count, the menu and dictionary icons, and a one-time help screen. The
 * constructor creates and lays out every widget through InitializeWidget, which calls
 * SetWidgetLayout, and then routes taps on the three icons to one handler. Start begins the music
 * and, except on first run, clears the shared App.isGamePause flag; on first run the help tap
 * clears it instead. Every frame OnUpdate reads coin, ticket and collection state from App.game
 * and swaps images to match. It caches the last coin and ticket values so their digit images
 * reload only when those values change. The pause flag is set whenever play hands over to the
 * menu, dictionary or shop, and taps are ignored while it is set.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

namespace ObteVia
{
	/// <summary>
	/// Every widget is a child of RootWidget; OnUpdate and SetWidgetLayout find some of them by
	/// walking RootWidget.Children, so widget names and membership there both matter.
	/// </summary>
	public class GameScene : CPScene
	{	
		#region Variables
		
		/// <summary>
		/// One detector per tappable image; all three share ImageTapEventHandler, which tells them
		/// apart by the widget's Name.
		/// </summary>
		private TapGestureDetector menuTapGesture;
		private TapGestureDetector dictTapGesture;
		private TapGestureDetector luckyhatTapGesture;
		/// <summary>
		/// Stays null unless the scene is built with isFirst set.
		/// </summary>
		private TapGestureDetector firstHelpTapGesture;
		
		/// <summary>
		/// Label_1 is created and added in the constructor with no text set here.
		/// </summary>
		public Label Label_1;
		public Label Label_2;
		public Button actionButton;
		
		/// <summary>
		/// The -1 start values make the "&lt; 0" test in OnUpdate true on the first frame, so the
		/// digits load even when the stock equals the cached value; after that frame they hold the
		/// last value drawn.
		/// </summary>
		private int tempCoin = -1;
		private int tempTicket = -1;
		/// <summary>
		/// Read by the constructor, InitializeWidget, the Showing handler and Start to decide
		/// whether the help overlay exists and who clears the pause flag.
		/// </summary>
		public bool isFirst;
		
		private ImageBox Image_Dict;
		private ImageBox Image_Menu;
		private ImageBox Image_CoinCount;
		/// <summary>
		/// Lamp images; OnUpdate takes the number after "Image_Coin_" in each Name and lights the
		/// lamp when that number is at most coinRest.
		/// </summary>
		private ImageBox Image_Coin_1;
		private ImageBox Image_Coin_2;
		private ImageBox Image_Coin_3;
		private ImageBox Image_Coin_4;
		private ImageBox Image_CoinBase;
		private ImageBox Image_Luckyhat;
		private ImageBox Image_CoinNone;
		private ImageBox Image_FirstHelp;
		private ImageBox Image_HatCnt;
		private ImageBox Image_HatCnt10;
		private ImageBox Image_HatCnt01;
		private ImageBox Image_New;
		/// <summary>
		/// Coin5_x are five digit slots and Coin4_x four slots set half a slot to the right; odd
		/// digit counts use the five-slot row and even counts the four-slot row, so every count
		/// stays centred.
		/// </summary>
		private ImageBox Image_Coin5_1;
		private ImageBox Image_Coin5_2;
		private ImageBox Image_Coin5_3;
		private ImageBox Image_Coin5_4;
		private ImageBox Image_Coin5_5;
		private ImageBox Image_Coin4_1;
		private ImageBox Image_Coin4_2;
		private ImageBox Image_Coin4_3;
		private ImageBox Image_Coin4_4;
		
		#endregion
		
		/// <summary>
		/// InitializeWidget must run first because it creates the ImageBoxes that the gesture
		/// detectors are attached to below.
		/// </summary>
		public GameScene(GraphicsContext graphics, bool _isFirst = false)
		{
			isFirst = _isFirst;
			
			InitializeWidget();
			
			menuTapGesture = new TapGestureDetector();
			menuTapGesture.TapDetected += ImageTapEventHandler;
			Image_Menu.AddGestureDetector(menuTapGesture);
			
			dictTapGesture = new TapGestureDetector();
			dictTapGesture.TapDetected += ImageTapEventHandler;
			Image_Dict.AddGestureDetector(dictTapGesture);
			
			luckyhatTapGesture = new TapGestureDetector();
			luckyhatTapGesture.TapDetected += ImageTapEventHandler;
			Image_Luckyhat.AddGestureDetector(luckyhatTapGesture);
			
			// The help overlay is only added to RootWidget on first run, so its detector is only
			// needed then.
			if(isFirst){
				firstHelpTapGesture = new TapGestureDetector();
				firstHelpTapGesture.TapDetected += FirstHelpEventHandler;
				Image_FirstHelp.AddGestureDetector(firstHelpTapGesture);
			}
						
			// Added after SetWidgetLayout has run, and not an ImageBox, so its position is not
			// scaled by heightRate.
			Label_1 = new Label();
			Label_1.SetPosition(50.0f, 50.0f);
			Label_1.Font.Size = 30;
			Label_1.Width = 700.0f;
			RootWidget.AddChildLast(Label_1);
		}
		
		/// <summary>
		/// Kept apart from the constructor so the caller chooses when the music and play begin.
		/// </summary>
		public void Start (){
			BgmManager.Play("BasicA", true, 1.0f);
			// Without the first-run help nothing else unpauses the game.
			if(!isFirst){
				App.isGamePause = false;
			}
        }
		
		#region TapHandler
		
		/// <summary>
		/// Runs once: the help texture is dropped from the asset cache and the widget disposed, so
		/// the full-screen image is not kept after it is dismissed.
		/// </summary>
		private void FirstHelpEventHandler (object sender, TapEventArgs e)
		{			
			ImageAsset.UnloadFromCache(Language.name("/Application/assets/images/game/first_help.png"));
			Image_FirstHelp.Image = null;
			Image_FirstHelp.Dispose();
			
			// First-run counterpart of the unpause in Start.
			App.isGamePause = false;
		}
		
		private void ImageTapEventHandler (object sender, TapEventArgs e)
		{
			// While paused, every icon tap is ignored, including the taps made while the first-run
			// help is still on screen.
			if(App.isGamePause){
				return;
			}
			
			// These cases must match the Name strings set in InitializeWidget.
			switch(e.Source.Name){
			case "Image_Menu":
				{
					App.isGamePause = true;
					MenuDialog menuDialog = new MenuDialog(MenuDialog.SelectedItem.Shop);
					menuDialog.Show();
					break;
				}
			case "Image_Dict":
				{
					App.isGamePause = true;
					UISystem.SetScene(new Dictionary());
					break;
				}
			case "Image_Luckyhat":
				{
					// すべてのスロット演出が終わるまでラッキー帽子は押下不可
					if(App.game.specialEffectManager.current == null &&
					   App.game.slotBox.AllDrumsStopped()
					  ){
						//ラッキー帽子を消費して止める
						if(App.game.stockTicket.ticket <= 0){
							// Zero or fewer tickets sends the player to the shop with play paused;
							// one or more spends a ticket instead, and only when the same
							// conditions that light the hat in OnUpdate hold.
							App.isGamePause = true;
							UISystem.SetScene(new Shop());
						} else if(App.game.stockTicket.ticket > 0){
							App.game.ConsumeTicket();
						}
					}
					break;
				}
			}
		}
		
		#endregion
		
		#region Update
		/// <summary>
		/// Runs every frame; the coin and hat digits reload only on change, while the lamps, hat
		/// button and NEW badge are set again on every frame.
		/// </summary>
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			
			// コイン枚数の表示の更新
			if(tempCoin != App.game.stockCoin.Stock || tempCoin < 0){
				// A negative stock skips all digit work, leaving the previous images in place.
				if(App.game.stockCoin.Stock > -1){
					// The digit count picks the slot layout; a stock of six or more digits matches
					// no case and leaves the digit slots as they were.
					switch(App.game.stockCoin.Stock.ToString().Length){
					case 5:
						// Example: 12345 gives 12345/10000%10 = 1, then 2, 3, 4, 5 across Coin5_1
						// to Coin5_5.
						Image_Coin5_1.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock / 10000 % 10) + ".png"));
						Image_Coin5_2.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /  1000 % 10) + ".png"));
						Image_Coin5_3.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /   100 % 10) + ".png"));
						Image_Coin5_4.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /    10 % 10) + ".png"));
						Image_Coin5_5.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock         % 10) + ".png"));
						// The other row is cleared so that going from 5 to 4 digits, or back,
						// leaves no stale digits on screen.
						if(Image_Coin4_1.Image != null) Image_Coin4_1.Image = null;
						if(Image_Coin4_2.Image != null) Image_Coin4_2.Image = null;
						if(Image_Coin4_3.Image != null) Image_Coin4_3.Image = null;
						if(Image_Coin4_4.Image != null) Image_Coin4_4.Image = null;
						break;
					case 4:
						// Example: 2048 gives 2, 0, 4, 8 in Coin4_1 to Coin4_4.
						Image_Coin4_1.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /  1000 % 10) + ".png"));
						Image_Coin4_2.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /   100 % 10) + ".png"));
						Image_Coin4_3.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /    10 % 10) + ".png"));
						Image_Coin4_4.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock         % 10) + ".png"));
						if(Image_Coin5_1.Image != null) Image_Coin5_1.Image = null;
						if(Image_Coin5_2.Image != null) Image_Coin5_2.Image = null;
						if(Image_Coin5_3.Image != null) Image_Coin5_3.Image = null;
						if(Image_Coin5_4.Image != null) Image_Coin5_4.Image = null;
						if(Image_Coin5_5.Image != null) Image_Coin5_5.Image = null;
						break;
					case 3:
						// Three digits use the middle three of the five-slot row; for 305 the
						// slots show 3, 0, 5.
						Image_Coin5_2.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /   100 % 10) + ".png"));
						Image_Coin5_3.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /    10 % 10) + ".png"));
						Image_Coin5_4.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock         % 10) + ".png"));
						if(Image_Coin5_1.Image != null) Image_Coin5_1.Image = null;
						if(Image_Coin5_5.Image != null) Image_Coin5_5.Image = null;
						if(Image_Coin4_1.Image != null) Image_Coin4_1.Image = null;
						if(Image_Coin4_2.Image != null) Image_Coin4_2.Image = null;
						if(Image_Coin4_3.Image != null) Image_Coin4_3.Image = null;
						if(Image_Coin4_4.Image != null) Image_Coin4_4.Image = null;
						break;
					case 2:
						// Two digits use the middle two of the four-slot row; for 42 they show 4
						// and 2.
						Image_Coin4_2.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock /    10 % 10) + ".png"));
						Image_Coin4_3.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock         % 10) + ".png"));
						if(Image_Coin4_1.Image != null) Image_Coin4_1.Image = null;
						if(Image_Coin4_4.Image != null) Image_Coin4_4.Image = null;
						if(Image_Coin5_1.Image != null) Image_Coin5_1.Image = null;
						if(Image_Coin5_2.Image != null) Image_Coin5_2.Image = null;
						if(Image_Coin5_3.Image != null) Image_Coin5_3.Image = null;
						if(Image_Coin5_4.Image != null) Image_Coin5_4.Image = null;
						if(Image_Coin5_5.Image != null) Image_Coin5_5.Image = null;
						break;
					case 1:
						// One digit goes in the centre slot Coin5_3; a stock of 0 lands here as
						// well.
						Image_Coin5_3.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_" + (App.game.stockCoin.Stock         % 10) + ".png"));
						if(Image_Coin5_1.Image != null) Image_Coin5_1.Image = null;
						if(Image_Coin5_2.Image != null) Image_Coin5_2.Image = null;
						if(Image_Coin5_4.Image != null) Image_Coin5_4.Image = null;
						if(Image_Coin5_5.Image != null) Image_Coin5_5.Image = null;
						if(Image_Coin4_1.Image != null) Image_Coin4_1.Image = null;
						if(Image_Coin4_2.Image != null) Image_Coin4_2.Image = null;
						if(Image_Coin4_3.Image != null) Image_Coin4_3.Image = null;
						if(Image_Coin4_4.Image != null) Image_Coin4_4.Image = null;
						break;
					}
					
					// Only a stock of exactly 0 reaches this branch, because negatives were
					// filtered above; the zero image is then shown alongside the single 0 digit.
					if(App.game.stockCoin.Stock <= 0){
						Image_CoinNone.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_zero.png"));
					} else {
						Image_CoinNone.Image = null;
					}
				}
			}
			
			// ラッキー帽子残さの表示更新
			if(tempTicket != App.game.stockTicket.ticket || tempTicket < 0){
				// Only tens and ones are drawn: 7 shows 0 and 7, and 123 shows 2 and 3.
				Image_HatCnt10.Image = new ImageAsset(Language.name("/Application/assets/images/game/luckyhat_count_" + (App.game.stockTicket.ticket / 10 % 10) + ".png"));
				Image_HatCnt01.Image = new ImageAsset(Language.name("/Application/assets/images/game/luckyhat_count_" + (App.game.stockTicket.ticket %	     10) + ".png"));
			}
			
			// ランプの表示更新
			foreach(Widget widget in RootWidget.Children){
				// "Image_Coin_" is 11 characters, so Remove(0, 11) leaves "1" to "4"; names such
				// as Image_Coin5_1, Image_CoinBase or Image_CoinNone fail the prefix test because
				// no underscore follows "Coin".
				if(widget is ImageBox && widget.Name.StartsWith("Image_Coin_")){
					int num = int.Parse(widget.Name.Remove(0, 11));
					ImageBox box = widget as ImageBox;
					
					// Example: coinRest 2 lights lamps 1 and 2 and turns off lamps 3 and 4.
					if(num <= App.game.stockCoin.coinRest){
						box.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_on.png"));
					} else {
						box.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count_off.png"));
					}
				}
			}
			
			// ベースのラッキー帽子の表示
			if(App.game.stockTicket.ticket > 0 &&
			   App.game.specialEffectManager.current == null &&
			   App.game.slotBox.AllDrumsStopped()
			  ){
				// The hat looks active under exactly the conditions that let a hat tap spend a
				// ticket.
				Image_Luckyhat.Image = new ImageAsset(Language.name("/Application/assets/images/game/luckyhat_on.png"));
			} else {
				Image_Luckyhat.Image = new ImageAsset(Language.name("/Application/assets/images/game/luckyhat_off.png"));
			}
			
			// ベースの図鑑マークの表示
			Image_New.Image = App.game.myData.CheckCollection() ? new ImageAsset(Language.name("/Application/assets/images/game/zukan_NEW.png")) :
				null;
			
			// 値を保持しておく変数を更新する
			tempCoin = App.game.stockCoin.Stock;
			// Snapshotting at the end of the frame means the next frame reloads digits only if
			// something changed in between.
			tempTicket = App.game.stockTicket.ticket;
		}
		#endregion
		
		#region Button
		/// <summary>
		/// Play is paused up front and then resumed for "get" and "action"; "menu" and "dictionary"
		/// leave it paused while control moves elsewhere.
		/// </summary>
		private void ButtonTapped(object sender, TouchEventArgs e){
			Button b = sender as Button;
			App.isGamePause = true;

			switch(b.Name){
			case "menu":
				{
					MenuDialog menuDialog = new MenuDialog(MenuDialog.SelectedItem.Shop);
					menuDialog.Show();
					break;
				}
			case "dictionary":
				{
					UISystem.SetScene(new Dictionary());
					break;
				}
			case "get":
				App.isGamePause = false;
				break;
			// Spends a ticket without the ticket-count, effect and drum checks that the hat tap
			// performs.
			case "action":
				{
				    //ラッキー帽子を消費して止める
					App.game.ConsumeTicket();
					App.isGamePause = false;
					break;
				}
			}
		}
		
		#endregion
		
		#region Widget Layout
		/// <summary>
		/// Creates and names every ImageBox, hooks the static art to Showing, leaves the changing
		/// images empty, adds all of them to RootWidget and then positions them.
		/// </summary>
		private void InitializeWidget ()
		{
		   	this.Image_Dict = new ImageBox();
			this.Image_Dict.Name = "Image_Dict";
			
			this.Image_Menu = new ImageBox();
			this.Image_Menu.Name = "Image_Menu";
			
			this.Image_CoinCount = new ImageBox();
			this.Image_CoinCount.Name = "Image_CoinCount";
			
			this.Image_Coin_1 = new ImageBox();
			this.Image_Coin_1.Name = "Image_Coin_1";
			
			this.Image_Coin_2 = new ImageBox();
			this.Image_Coin_2.Name = "Image_Coin_2";
			
			this.Image_Coin_3 = new ImageBox();
			this.Image_Coin_3.Name = "Image_Coin_3";
			
			this.Image_Coin_4 = new ImageBox();
			this.Image_Coin_4.Name = "Image_Coin_4";
			
			this.Image_CoinBase = new ImageBox();
			this.Image_CoinBase.Name = "Image_CoinBase";
			
			this.Image_Luckyhat = new ImageBox();
			this.Image_Luckyhat.Name = "Image_Luckyhat";
			
			this.Image_CoinNone = new ImageBox();
			this.Image_CoinNone.Name = "Image_CoinNone";
			
			this.Image_FirstHelp = new ImageBox();
			this.Image_FirstHelp.Name = "Image_FirstHelp";
			
			this.Image_HatCnt = new ImageBox();
			this.Image_HatCnt.Name = "Image_HatCnt";
			
			this.Image_HatCnt10 = new ImageBox();
			this.Image_HatCnt10.Name = "Image_HatCnt10";
			
			this.Image_HatCnt01 = new ImageBox();
			this.Image_HatCnt01.Name = "Image_HatCnt01";
			
			this.Image_New = new ImageBox();
			this.Image_New.Name = "Image_New";

			this.Image_Coin5_1 = new ImageBox();
			this.Image_Coin5_1.Name = "Image_Coin5_1";

			this.Image_Coin5_2 = new ImageBox();
			this.Image_Coin5_2.Name = "Image_Coin5_2";

			this.Image_Coin5_3 = new ImageBox();
			this.Image_Coin5_3.Name = "Image_Coin5_3";

			this.Image_Coin5_4 = new ImageBox();
			this.Image_Coin5_4.Name = "Image_Coin5_4";

			this.Image_Coin5_5 = new ImageBox();
			this.Image_Coin5_5.Name = "Image_Coin5_5";

			this.Image_Coin4_1 = new ImageBox();
			this.Image_Coin4_1.Name = "Image_Coin4_1";

			this.Image_Coin4_2 = new ImageBox();
			this.Image_Coin4_2.Name = "Image_Coin4_2";

			this.Image_Coin4_3 = new ImageBox();
			this.Image_Coin4_3.Name = "Image_Coin4_3";

			this.Image_Coin4_4 = new ImageBox();
			this.Image_Coin4_4.Name = "Image_Coin4_4";
			   
			// 
			// ContainerWidget_Game
			// 
			base.Showing += delegate {
				// The fixed artwork loads when the scene is shown rather than when it is
				// constructed; the help image loads only on first run.
				this.Image_Dict.Image = new ImageAsset(Language.name("/Application/assets/images/game/monster_zukan.png"));
				this.Image_Menu.Image = new ImageAsset(Language.name("/Application/assets/images/game/menu-button.png"));
				this.Image_CoinCount.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_count.png"));
				this.Image_CoinBase.Image = new ImageAsset(Language.name("/Application/assets/images/game/coin_base.png"));
				this.Image_HatCnt.Image = new ImageAsset(Language.name("/Application/assets/images/game/luckyhat_count_x.png"));
				if(isFirst){
					this.Image_FirstHelp.Image = new ImageAsset(Language.name("/Application/assets/images/game/first_help.png"));
				}
				
			};

			// These stay empty until OnUpdate fills them from game state.
			this.Image_Coin_1.Image = null;
			this.Image_Coin_2.Image = null;
			this.Image_Coin_3.Image = null;
			this.Image_Coin_4.Image = null;
			this.Image_Luckyhat.Image = null;
			this.Image_CoinNone.Image = null;
			this.Image_HatCnt10.Image = null;
			this.Image_HatCnt01.Image = null;
			this.Image_New.Image = null;
			this.Image_Coin5_1.Image = null;
			this.Image_Coin5_2.Image = null;
			this.Image_Coin5_3.Image = null;
			this.Image_Coin5_4.Image = null;
			this.Image_Coin5_5.Image = null;
			this.Image_Coin4_1.Image = null;
			this.Image_Coin4_2.Image = null;
			this.Image_Coin4_3.Image = null;
			this.Image_Coin4_4.Image = null;
	
			// The order added here is the order of RootWidget.Children that the lamp loop and the
			// layout scaling walk through.
			this.RootWidget.AddChildLast(this.Image_Dict);
			this.RootWidget.AddChildLast(this.Image_Menu);
			this.RootWidget.AddChildLast(this.Image_CoinCount);
			this.RootWidget.AddChildLast(this.Image_Coin_1);
			this.RootWidget.AddChildLast(this.Image_Coin_2);
			this.RootWidget.AddChildLast(this.Image_Coin_3);
			this.RootWidget.AddChildLast(this.Image_Coin_4);
			this.RootWidget.AddChildLast(this.Image_CoinBase);
			this.RootWidget.AddChildLast(this.Image_Luckyhat);
			this.RootWidget.AddChildLast(this.Image_CoinNone);
			if(isFirst){
				this.RootWidget.AddChildLast(this.Image_FirstHelp);
			}
			this.RootWidget.AddChildLast(this.Image_HatCnt);
			this.RootWidget.AddChildLast(this.Image_HatCnt10);
			this.RootWidget.AddChildLast(this.Image_HatCnt01);
			this.RootWidget.AddChildLast(this.Image_New);
			this.RootWidget.AddChildLast(this.Image_Coin5_1);
			this.RootWidget.AddChildLast(this.Image_Coin5_2);
			this.RootWidget.AddChildLast(this.Image_Coin5_3);
			this.RootWidget.AddChildLast(this.Image_Coin5_4);
			this.RootWidget.AddChildLast(this.Image_Coin5_5);
			this.RootWidget.AddChildLast(this.Image_Coin4_1);
			this.RootWidget.AddChildLast(this.Image_Coin4_2);
			this.RootWidget.AddChildLast(this.Image_Coin4_3);
			this.RootWidget.AddChildLast(this.Image_Coin4_4);
			
			// Must come after the AddChildLast calls, because the scaling loop only reaches
			// widgets already in RootWidget.
			SetWidgetLayout();
		}
		
		/// <summary>
		/// Each call first sets every box back to its base position, so calling it again does not
		/// compound the Y scaling.
		/// </summary>
		public void SetWidgetLayout ()
		{  
			float baseDesignHeight =  544.0f;
			
			this.DesignWidth = 960.0f;
			// The width is fixed at 960 and the height follows the screen's aspect ratio: a
			// 960×544 screen gives 544 and a rate of 1, while 1280×720 gives 540 and a rate of
			// about 0.993.
			this.DesignHeight = (this.DesignWidth * App.Height) / App.Width;
			
			float heightRate = this.DesignHeight / baseDesignHeight;
			
			// 
			// Image_Dict
			// 
			this.Image_Dict.SetPosition(60.0f, 362.0f);
			this.Image_Dict.SetSize(92.0f, 139.0f);
			this.Image_Dict.Anchors = Anchors.None;
			this.Image_Dict.Visible = true;
			
			// 
			// Image_Menu
			// 
			this.Image_Menu.SetPosition(52.0f, 275.0f);
			this.Image_Menu.SetSize(103.0f, 78.0f);
			this.Image_Menu.Anchors = Anchors.None;
			this.Image_Menu.Visible = true;
			
			// 
			// Image_CoinCount
			// 
			this.Image_CoinCount.SetPosition(29.0f, 199.0f);
			this.Image_CoinCount.SetSize(145.0f, 38.0f);
			this.Image_CoinCount.Anchors = Anchors.None;
			this.Image_CoinCount.Visible = true;
			
			// 
			// Image_Coin_1
			// 
			this.Image_Coin_1.SetPosition(34.0f, 203.0f);
			// Lamps sit 35 units apart, at x = 34, 69, 104 and 139.
			this.Image_Coin_1.SetSize(30.0f, 30.0f);
			this.Image_Coin_1.Anchors = Anchors.None;
			this.Image_Coin_1.Visible = true;
			
			// 
			// Image_Coin_2
			// 
			this.Image_Coin_2.SetPosition(69.0f, 203.0f);
			this.Image_Coin_2.SetSize(30.0f, 30.0f);
			this.Image_Coin_2.Anchors = Anchors.None;
			this.Image_Coin_2.Visible = true;
			
			// 
			// Image_Coin_3
			// 
			this.Image_Coin_3.SetPosition(104.0f, 203.0f);
			this.Image_Coin_3.SetSize(30.0f, 30.0f);
			this.Image_Coin_3.Anchors = Anchors.None;
			this.Image_Coin_3.Visible = true;
			
			// 
			// Image_Coin_4
			// 
			this.Image_Coin_4.SetPosition(139.0f, 203.0f);
			this.Image_Coin_4.SetSize(30.0f, 30.0f);
			this.Image_Coin_4.Anchors = Anchors.None;
			this.Image_Coin_4.Visible = true;
			
			// 
			// Image_CoinBase
			// 
			this.Image_CoinBase.SetPosition(36.0f, 36.0f);
			this.Image_CoinBase.SetSize(130.0f, 130.0f);
			this.Image_CoinBase.Anchors = Anchors.None;
			this.Image_CoinBase.Visible = true;
			
			// 
			// Image_Luckyhat
			// 
			this.Image_Luckyhat.SetPosition(810.0f, 412.0f);
			this.Image_Luckyhat.SetSize(87.0f, 87.0f);
			this.Image_Luckyhat.Anchors = Anchors.None;
			this.Image_Luckyhat.Visible = true;
			
			// 
			// Image_CoinNone
			// 
			this.Image_CoinNone.SetPosition(170.0f, 58.0f);
			this.Image_CoinNone.SetSize(224.0f, 118.0f);
			this.Image_CoinNone.Anchors = Anchors.None;
			this.Image_CoinNone.Visible = true;
			
			// 
			// Image_FirstHelp
			// 
			this.Image_FirstHelp.SetPosition(0.0f, 0.0f);
			// Covers the whole design area; its Y of 0 is unchanged by scaling.
			this.Image_FirstHelp.SetSize(this.DesignWidth, this.DesignHeight);
			this.Image_FirstHelp.Anchors = Anchors.None;
			this.Image_FirstHelp.Visible = true;
			
			// 
			// Image_HatCnt
			// 
			this.Image_HatCnt.SetPosition(808.0f, 371.0f);
			this.Image_HatCnt.SetSize(30.0f, 30.0f);
			this.Image_HatCnt.Anchors = Anchors.None;
			this.Image_HatCnt.Visible = true;
			
			// 
			// Image_HatCnt10
			// 
			this.Image_HatCnt10.SetPosition(838.0f, 371.0f);
			this.Image_HatCnt10.SetSize(30.0f, 30.0f);
			this.Image_HatCnt10.Anchors = Anchors.None;
			this.Image_HatCnt10.Visible = true;
			
			// 
			// Image_HatCnt01
			// 
			this.Image_HatCnt01.SetPosition(868.0f, 371.0f);
			this.Image_HatCnt01.SetSize(30.0f, 30.0f);
			this.Image_HatCnt01.Anchors = Anchors.None;
			this.Image_HatCnt01.Visible = true;
			
			// 
			// Image_New
			// 
			this.Image_New.SetPosition(68.0f, 493.0f);
			this.Image_New.SetSize(77.0f, 30.0f);
			this.Image_New.Anchors = Anchors.None;
			this.Image_New.Visible = true;

			// 
			// Image_Coin5_1
			// 
			this.Image_Coin5_1.SetPosition(39.0f, 89.0f);
			// Five-slot x positions run 39 to 135 in steps of 24; the four-slot row starts at 51,
			// so both rows centre at about x = 99.5.
			this.Image_Coin5_1.SetSize(25.0f, 25.0f);
			this.Image_Coin5_1.Anchors = Anchors.None;
			this.Image_Coin5_1.Visible = true;

			// 
			// Image_Coin5_2
			// 
			this.Image_Coin5_2.SetPosition(63.0f, 89.0f);
			this.Image_Coin5_2.SetSize(25.0f, 25.0f);
			this.Image_Coin5_2.Anchors = Anchors.None;
			this.Image_Coin5_2.Visible = true;

			// 
			// Image_Coin5_3
			// 
			this.Image_Coin5_3.SetPosition(87.0f, 89.0f);
			this.Image_Coin5_3.SetSize(25.0f, 25.0f);
			this.Image_Coin5_3.Anchors = Anchors.None;
			this.Image_Coin5_3.Visible = true;

			// 
			// Image_Coin5_4
			// 
			this.Image_Coin5_4.SetPosition(111.0f, 89.0f);
			this.Image_Coin5_4.SetSize(25.0f, 25.0f);
			this.Image_Coin5_4.Anchors = Anchors.None;
			this.Image_Coin5_4.Visible = true;

			// 
			// Image_Coin5_5
			// 
			this.Image_Coin5_5.SetPosition(135.0f, 89.0f);
			this.Image_Coin5_5.SetSize(25.0f, 25.0f);
			this.Image_Coin5_5.Anchors = Anchors.None;
			this.Image_Coin5_5.Visible = true;

			// 
			// Image_Coin4_1
			// 
			this.Image_Coin4_1.SetPosition(51.0f, 89.0f);
			this.Image_Coin4_1.SetSize(25.0f, 25.0f);
			this.Image_Coin4_1.Anchors = Anchors.None;
			this.Image_Coin4_1.Visible = true;

			// 
			// Image_Coin4_2
			// 
			this.Image_Coin4_2.SetPosition(75.0f, 89.0f);
			this.Image_Coin4_2.SetSize(25.0f, 25.0f);
			this.Image_Coin4_2.Anchors = Anchors.None;
			this.Image_Coin4_2.Visible = true;

			// 
			// Image_Coin4_3
			// 
			this.Image_Coin4_3.SetPosition(99.0f, 89.0f);
			this.Image_Coin4_3.SetSize(25.0f, 25.0f);
			this.Image_Coin4_3.Anchors = Anchors.None;
			this.Image_Coin4_3.Visible = true;

			// 
			// Image_Coin4_4
			// 
			this.Image_Coin4_4.SetPosition(123.0f, 89.0f);
			this.Image_Coin4_4.SetSize(25.0f, 25.0f);
			this.Image_Coin4_4.Anchors = Anchors.None;
			this.Image_Coin4_4.Visible = true;
			
			// Only Y is scaled; X and sizes stay in base units. Example: the hat's Y of 412 at a
			// rate of 0.993 moves to about 409. A zero rate, from a zero App.Height, skips
			// scaling.
			if(heightRate != 0){
				foreach(Widget widget in this.RootWidget.Children){
					if(widget is ImageBox){
						var image = widget as ImageBox;
						image.SetPosition(image.X, image.Y * heightRate);
					}
				}
			}
		}
		#endregion
	}
}
