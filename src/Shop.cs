///////////////////////////////////////////////////
//SHOPシーン統括
///////////////////////////////////////////////////
using System;
using Sce.PlayStation.HighLevel.UI;

/// <summary>
/// シーン
/// </summary>
public class Shop : ObteVia.CPScene
{
    //ウィジェットパラメータ
    private ImageBox ImageBox_1;
	private ImageBox Image_Back;
	private ImageBox Image_Coin1;
	private ImageBox Image_Coin2;
	private ImageBox Image_Coin3;
	private ImageBox Image_Coin4;
	private ImageBox Image_Tciket1;
	private ImageBox Image_Tciket2;
	private ImageBox Image_Tciket3;
	private ImageBox Image_Tciket4;
	/// <summary>
	/// Holds no image; it exists only as the tap target for returning to the menu.
	/// </summary>
	private ImageBox Image_Back_Area;
	
	//ウィジェットゲスチャーパラメータ
	private TapGestureDetector backTapGesture = null;
	/// <summary>
	/// All eight product detectors share ItemTapEventHandler, which tells them apart by the Name of
	/// the widget that was tapped.
	/// </summary>
	private TapGestureDetector coin1TapGesture = null;
	private TapGestureDetector coin2TapGesture = null;
	private TapGestureDetector coin3TapGesture = null;
	private TapGestureDetector coin4TapGesture = null;
	private TapGestureDetector ticket1TapGesture = null;
	private TapGestureDetector ticket2TapGesture = null;
	private TapGestureDetector ticket3TapGesture = null;
	private TapGestureDetector ticket4TapGesture = null;

    /// <summary>
    /// イニシャライズ処理
    /// </summary>
    private void InitializeWidget()
    {
		//インスタンスの作成
		ImageBox_1 = new ImageBox();
		// These Name strings must match the cases in ItemTapEventHandler; renaming a product box
		// without updating that switch stops it from choosing its label.
		ImageBox_1.Name = "ImageBox_1";
		Image_Back = new ImageBox();
		Image_Back.Name = "Image_Back";
		Image_Coin1 = new ImageBox();
        Image_Coin1.Name = "Image_Coin1";
        Image_Coin2 = new ImageBox();
        Image_Coin2.Name = "Image_Coin2";
        Image_Coin3 = new ImageBox();
        Image_Coin3.Name = "Image_Coin3";
        Image_Coin4 = new ImageBox();
        Image_Coin4.Name = "Image_Coin4";
        Image_Tciket1 = new ImageBox();
        Image_Tciket1.Name = "Image_Tciket1";
        Image_Tciket2 = new ImageBox();
        Image_Tciket2.Name = "Image_Tciket2";
        Image_Tciket3 = new ImageBox();
        Image_Tciket3.Name = "Image_Tciket3";
        Image_Tciket4 = new ImageBox();
        Image_Tciket4.Name = "Image_Tciket4";
        Image_Back_Area = new ImageBox();
        Image_Back_Area.Name = "Image_Back_Area";

        // Images are assigned on every Showing, with each path passed through Language.name before
        // loading.
        Showing += (sender, e) =>
        {
        	ImageBox_1.Image = new ImageAsset(Language.name("/Application/assets/images/shop/shop_base.png"));
        	Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/shop/back-button.png"));
        	Image_Coin1.Image = new ImageAsset(Language.name("/Application/assets/images/shop/kbcoin_100_off.png"));
        	Image_Coin2.Image = new ImageAsset(Language.name("/Application/assets/images/shop/kbcoin_300_off.png"));
        	Image_Coin3.Image = new ImageAsset(Language.name("/Application/assets/images/shop/kbcoin_500_off.png"));
        	Image_Coin4.Image = new ImageAsset(Language.name("/Application/assets/images/shop/kbcoin_1000_off.png"));
        	Image_Tciket1.Image = new ImageAsset(Language.name("/Application/assets/images/shop/luckyhat_x01_off.png"));
        	Image_Tciket2.Image = new ImageAsset(Language.name("/Application/assets/images/shop/luckyhat_x03_off.png"));
        	Image_Tciket3.Image = new ImageAsset(Language.name("/Application/assets/images/shop/luckyhat_x06_off.png"));
        	Image_Tciket4.Image = new ImageAsset(Language.name("/Application/assets/images/shop/luckyhat_x14_off.png"));
		};

		//パラメータ設定
		Image_Back_Area.Image = null;
		RootWidget.AddChildLast(ImageBox_1);
		RootWidget.AddChildLast(Image_Back);
		RootWidget.AddChildLast(Image_Coin1);
		RootWidget.AddChildLast(Image_Coin2);
		RootWidget.AddChildLast(Image_Coin3);
		RootWidget.AddChildLast(Image_Coin4);
		RootWidget.AddChildLast(Image_Tciket1);
		RootWidget.AddChildLast(Image_Tciket2);
		RootWidget.AddChildLast(Image_Tciket3);
		RootWidget.AddChildLast(Image_Tciket4);
		// Added after every other child. Its 80 by 80 box at (55, 2) overlaps only the right part
		// of the 50 by 50 Image_Back at (17, 17).
		RootWidget.AddChildLast(Image_Back_Area);
	
		SetWidgetLayout();
	}

	public void SetWidgetLayout(){
		float stageHeight = 544;
		DesignWidth = 960;
		DesignHeight = (DesignWidth * App.Height / App.Width);
		float scaleY = (DesignHeight) / stageHeight;

		// Unlike the scene with aspect fitting, the background here is stretched to the full
		// design area, whatever its image proportions.
		ImageBox_1.SetPosition(0, 0);
		ImageBox_1.SetSize(DesignWidth, DesignHeight);
		ImageBox_1.Anchors = Anchors.None;
		ImageBox_1.Visible = true;
		Image_Back.SetPosition(17, 17);
		Image_Back.SetSize(50, 50);
		Image_Back.Anchors = Anchors.None;
		Image_Back.Visible = true;
		// The coins form a 2 by 2 grid on the left at x 82 and 268, and the tickets form one on
		// the right at x 502 and 688, both with rows at y 220 and 379. The 186 column step is half
		// a pixel more than the 185.5 width.
		Image_Coin1.SetPosition(82, 220);
		Image_Coin1.SetSize(185.5f, 143.5f);
		Image_Coin1.Anchors = Anchors.None;
		Image_Coin1.Visible = true;
		Image_Coin2.SetPosition(268, 220);
		Image_Coin2.SetSize(185.5f, 143.5f);
		Image_Coin2.Anchors = Anchors.None;
		Image_Coin2.Visible = true;
		Image_Coin3.SetPosition(82, 379);
		Image_Coin3.SetSize(185.5f, 143.5f);
		Image_Coin3.Anchors = Anchors.None;
		Image_Coin3.Visible = true;
		Image_Coin4.SetPosition(268, 379);
		Image_Coin4.SetSize(185.5f, 143.5f);
		Image_Coin4.Anchors = Anchors.None;
		Image_Coin4.Visible = true;
		Image_Tciket1.SetPosition(502, 220);
		Image_Tciket1.SetSize(185.5f, 143.5f);
		Image_Tciket1.Anchors = Anchors.None;
		Image_Tciket1.Visible = true;
		Image_Tciket2.SetPosition(688, 220);
		Image_Tciket2.SetSize(185.5f, 143.5f);
		Image_Tciket2.Anchors = Anchors.None;
		Image_Tciket2.Visible = true;
		Image_Tciket3.SetPosition(502, 379);
		Image_Tciket3.SetSize(185.5f, 143.5f);
		Image_Tciket3.Anchors = Anchors.None;
		Image_Tciket3.Visible = true;
		Image_Tciket4.SetPosition(688, 379);
		Image_Tciket4.SetSize(185.5f, 143.5f);
		Image_Tciket4.Anchors = Anchors.None;
		Image_Tciket4.Visible = true;
		Image_Back_Area.SetPosition(55, 2);
		Image_Back_Area.SetSize(80, 80);
		Image_Back_Area.Anchors = Anchors.None;
		Image_Back_Area.Visible = true;
		
		//544の値から実画面スケールを出して、座標を調整する
		if(scaleY != 0){
			//RootWidgetの子供達の座標補正
			foreach(Widget widget in RootWidget.Children){
				if( widget is ImageBox ){
					ImageBox image = widget as ImageBox;
					image.SetPosition(image.X , image.Y * scaleY);
				}
			}
		}
	}
    
    //コンストラクタ
    public Shop()
    {
    	//ウィジェット初期化の呼び出し
        InitializeWidget();
        
        //ウィジェットへのゲスチャー設定
        backTapGesture = new TapGestureDetector();
        // Gestures are attached only after InitializeWidget, because the widgets they attach to
        // are created there.
        backTapGesture.TapDetected += backTapEventHandler;
        Image_Back_Area.AddGestureDetector(backTapGesture);
        coin1TapGesture = new TapGestureDetector();
        coin1TapGesture.TapDetected += ItemTapEventHandler;
        Image_Coin1.AddGestureDetector(coin1TapGesture);
        coin2TapGesture = new TapGestureDetector();
        coin2TapGesture.TapDetected += ItemTapEventHandler;
        Image_Coin2.AddGestureDetector(coin2TapGesture);
        coin3TapGesture = new TapGestureDetector();
        coin3TapGesture.TapDetected += ItemTapEventHandler;
        Image_Coin3.AddGestureDetector(coin3TapGesture);
        coin4TapGesture = new TapGestureDetector();
        coin4TapGesture.TapDetected += ItemTapEventHandler;
        Image_Coin4.AddGestureDetector(coin4TapGesture);
        ticket1TapGesture = new TapGestureDetector();
        ticket1TapGesture.TapDetected += ItemTapEventHandler;
        Image_Tciket1.AddGestureDetector(ticket1TapGesture);
        ticket2TapGesture = new TapGestureDetector();
        ticket2TapGesture.TapDetected += ItemTapEventHandler;
        Image_Tciket2.AddGestureDetector(ticket2TapGesture);
        ticket3TapGesture = new TapGestureDetector();
        ticket3TapGesture.TapDetected += ItemTapEventHandler;
        Image_Tciket3.AddGestureDetector(ticket3TapGesture);
        ticket4TapGesture = new TapGestureDetector();
        ticket4TapGesture.TapDetected += ItemTapEventHandler;
        Image_Tciket4.AddGestureDetector(ticket4TapGesture);
        
        //ロジッククラスイニシャライズ
        App.game.shopLogic.InitParam();
    }
    
    //	=========================================
    //	毎フレーム実行
    //				ロジック中の秒数単位の処理はここ
    //	=========================================
    protected override void OnUpdate(float elapsedTime)
	{
        //処理を呼ばないと毎秒での処理が機能しない
        base.OnUpdate(elapsedTime);
        
		//毎フレーム実行中ダイアログをチェック
		App.game.shopLogic.UpdateDialog();
	}

	/// <summary>
	/// Accepts a plain EventArgs so it can serve as a general close callback. The as cast yields
	/// null for anything that is not TapEventArgs, but backTapEventHandler never reads sender or e.
	/// </summary>
	public void OnClose(object sender, EventArgs e)
    {
		backTapEventHandler( sender, e as TapEventArgs );
	}

	// 商品ボタンのタップ判定
	// All Tap
	private void ItemTapEventHandler(object sender, TapEventArgs e)
	{
		// Only the eight product boxes carry this handler, and each of their names has a case, so
		// every tap sets selectLabel before PurchaseCheck runs.
		switch( (e.Source as Widget).Name )
		{
			case "Image_Coin1":
				App.game.shopLogic.selectLabel = "C00001";
				break;
			case "Image_Coin2":
				App.game.shopLogic.selectLabel = "C00002";
				break;
			case "Image_Coin3":
				App.game.shopLogic.selectLabel = "C00003";
				break;
			case "Image_Coin4":
				App.game.shopLogic.selectLabel = "C00004";
				break;
			case "Image_Tciket1":
				App.game.shopLogic.selectLabel = "T00001";
				break;
			case "Image_Tciket2":
				App.game.shopLogic.selectLabel = "T00002";
				break;
			case "Image_Tciket3":
				App.game.shopLogic.selectLabel = "T00003";
				break;
			case "Image_Tciket4":
				App.game.shopLogic.selectLabel = "T00004";
				break;
		}

		// 購入プロセスの呼び出し
		App.game.shopLogic.PurchaseCheck();
	}

	//TOPへ戻る終了処理
	private void backTapEventHandler(object sender, TapEventArgs e)
    {
		// Returns the same way as the terms scene: SetupUI first, then a MenuDialog opened with
		// SelectedItem.Shop.
		App.SetupUI();

		MenuDialog eDialog = new MenuDialog(MenuDialog.SelectedItem.Shop);
		eDialog.Show();
	}
    
}
