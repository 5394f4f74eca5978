///////////////////////////////////////////////////
//利用規約,問い合わせ先,ポリシー説明シーン
///////////////////////////////////////////////////
using Sce.PlayStation.HighLevel.UI;
using System.IO;

using Sce.PlayStation.Core.Imaging;

/// <summary>
/// シーン
/// </summary>
public class Kiyaku : ObteVia.CPScene
{
    //ウィジェットパラメータ
    private ImageBox ImageBox_Base;
    /// <summary>
    /// Image_Back only shows the back-button picture. Taps go to Image_Back_Area instead, an
    /// imageless 80 by 80 box at (15, 3) that covers this 50 by 50 button at (30, 18) and reaches
    /// beyond it on every side.
    /// </summary>
    private ImageBox Image_Back;
	private ScrollPanel ScrollPanel_1;
	private ImageBox Image_Back_Area;
	private ImageBox imageBox1;
	private Label label_1;
	
	//背景スケール用
	private float bgScale = 0f;

	//ウィジェットゲスチャーパラメータ
	private TapGestureDetector backTapGesture = null;

	/// <summary>
	/// Set once by the constructor, this value decides which text file OnShowing loads into
	/// label_1.
	/// </summary>
	public MenuDialog.SelectedKiyaku selectedKiyaku;

    /// <summary>
    /// イニシャライズ処理
    /// </summary>
    private void InitializeWidget()
    {
		//インスタンスの作成
		ImageBox_Base = new ImageBox();
        ImageBox_Base.Name = "ImageBox_Base";
        Image_Back = new ImageBox();
		Image_Back.Name = "Image_Back";
		ScrollPanel_1 = new ScrollPanel();
        ScrollPanel_1.Name = "ScrollPanel_1";
        Image_Back_Area = new ImageBox();
        Image_Back_Area.Name = "Image_Back_Area";
        imageBox1 = new ImageBox();
        imageBox1.Name = "imageBox1";
        label_1 = new Label();
        label_1.Name = "label_1";

        // This handler is subscribed before SetWidgetLayout adds its own Showing handler, and
        // delegates run in subscription order, so ImageBox_Base already has its image when the
        // layout handler reads the image's Width and Height.
        Showing += (sender, e) =>
        {
            ImageBox_Base.Image = new ImageAsset(Language.name("/Application/assets/images/kiyaku/kiyaku_base.png"));
            Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/kiyaku/kiyaku_back-button.png"));
		};

		//パラメータ設定
		ScrollPanel_1.HorizontalScroll = false;
        ScrollPanel_1.VerticalScroll = true;
        ScrollPanel_1.ScrollBarVisibility = Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.ScrollableVisible;
        Image_Back_Area.Image = null;
        RootWidget.AddChildLast(ImageBox_Base);
        RootWidget.AddChildLast(Image_Back);
		RootWidget.AddChildLast(ScrollPanel_1);
		RootWidget.AddChildLast(Image_Back_Area);
		
		// Called only after the four widgets are in RootWidget, because the Y correction in
		// SetWidgetLayout walks RootWidget.Children; label_1 goes into ScrollPanel_1 afterwards,
		// so that correction never touches it.
		SetWidgetLayout();

		ScrollPanel_1.AddChildLast(label_1);
		label_1.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
		// Size 15 only holds until OnShowing replaces it with a size taken from the label width.
		label_1.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
		label_1.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top;
		label_1.BackgroundColor = new UIColor(1.0f, 1.0f, 1.0f, 0.0f);
	}

	public void SetWidgetLayout(){
		float stageHeight = 544;
		DesignWidth = 960;
		// DesignHeight keeps the screen's aspect ratio on a 960-wide design; for a 960 by 544
		// screen it is 544, so scaleY is 1 and no position changes.
		DesignHeight = (DesignWidth * App.Height / App.Width);
		float scaleY = (DesignHeight) / stageHeight;

		//背景全体を画面いっぱいまで広げる
		Showing += (sender, e) =>{
			float screenWidth = UISystem.GraphicsContext.Screen.Width;
			float screenHeight = UISystem.GraphicsContext.Screen.Height;

			// The smaller of the two ratios fits the whole image on screen without distortion;
			// e.g. a 1920 by 1080 image on 960 by 544 gives 0.5 and about 0.504, so 0.5 is used,
			// size becomes 960 by 540 and the image is centred 2 pixels down.
			float bgScaleWidth = screenWidth / ImageBox_Base.Image.Width;
			float bgScaleHeight = screenHeight / ImageBox_Base.Image.Height;
			
			//横縦、どちらかの拡大率で制限
			bgScale = bgScaleWidth < bgScaleHeight ? bgScaleWidth : bgScaleHeight;

			//係数が出たら実行
			ImageBox_Base.SetSize(ImageBox_Base.Image.Width * bgScale, ImageBox_Base.Image.Height * bgScale);
			ImageBox_Base.SetPosition((screenWidth - ImageBox_Base.Width) / 2, (screenHeight - ImageBox_Base.Height) / 2);
			ImageBox_Base.Anchors = Anchors.None;
			ImageBox_Base.Visible = true;
		};
		
		//係数が出なかった場合の仮配置
		if(bgScale == 0){
			ImageBox_Base.SetPosition(0, 0);
			ImageBox_Base.SetSize(DesignWidth, DesignHeight);
			ImageBox_Base.Anchors = Anchors.None;
			ImageBox_Base.Visible = true;
		}
		
		Image_Back.SetPosition(30, 18);
		Image_Back.SetSize(50, 50);
		Image_Back.Anchors = Anchors.None;
		Image_Back.Visible = true;
		ScrollPanel_1.SetPosition(161, 65);
		ScrollPanel_1.SetSize(650, 325);
		ScrollPanel_1.Anchors = Anchors.None;
		ScrollPanel_1.Visible = true;
		Image_Back_Area.SetPosition(15, 3);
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
			// ScrollPanel_1 is not an ImageBox, so the loop above skips it and its Y is scaled
			// here.
			ScrollPanel_1.SetPosition(ScrollPanel_1.X , ScrollPanel_1.Y * scaleY);
		}
	}


    
    //コンストラクタ
    public Kiyaku(MenuDialog.SelectedKiyaku _selectedKiyaku)
    {
    	//ウィジェット初期化の呼び出し
        selectedKiyaku = _selectedKiyaku;
        InitializeWidget();
        
        //ウィジェットへのゲスチャー設定
        backTapGesture = new TapGestureDetector();
        backTapGesture.TapDetected += backTapEventHandler;
        Image_Back_Area.AddGestureDetector(backTapGesture);
    }
    
    //	=========================================
    //	Activate前処理
    //				遷移時等
    //	=========================================
	protected override void OnShowing()
    {
		base.OnShowing();
		
		// Matching PanelWidth to Width leaves nothing to scroll sideways; with the 650 width the
		// label is 640 wide and the font size becomes 640 / 39 = 16 after integer division.
		ScrollPanel_1.PanelWidth = ScrollPanel_1.Width;
		label_1.Width = ScrollPanel_1.Width - 10;
		label_1.Font.Size = (int)label_1.Width / 39;
		label_1.SetPosition(0, 0);
		
		// A value matching no case leaves label_1.Text as it was.
		switch( selectedKiyaku )
		{
			case MenuDialog.SelectedKiyaku.RiyouKiyaku:
				label_1.Text = File.ReadAllText(Language.name("/Application/assets/text/terms.txt"));
				break;
			case MenuDialog.SelectedKiyaku.Toiawase:
				label_1.Text = File.ReadAllText(Language.name("/Application/assets/text/contact.txt"));
				break;
			case MenuDialog.SelectedKiyaku.Policy:
				label_1.Text = File.ReadAllText(Language.name("/Application/assets/text/privacy.txt"));
				break;
		}

		// The label is never shorter than the panel (325 from the layout), so short text still
		// fills the visible area.
		label_1.Height = (label_1.TextHeight < ScrollPanel_1.Height? ScrollPanel_1.Height: label_1.TextHeight);

		// Each pass shrinks the font by one point and remeasures, until the label height is below
		// 2048.
		while( label_1.Height >= 2048 )
		{
			label_1.Font.Size--;
			label_1.Height = label_1.TextHeight;
		}

		// PanelHeight follows the final label height, so the scroll range covers the whole text.
		ScrollPanel_1.PanelHeight = label_1.Height;

    }
	
	//TOPへ戻る終了処理
	private void backTapEventHandler(object sender, TapEventArgs e)
    {
		// SetupUI runs before a new MenuDialog is created and shown with SelectedItem.Shop.
		App.SetupUI();

		MenuDialog menu = new MenuDialog(MenuDialog.SelectedItem.Shop);
		menu.Show();
	}

}
