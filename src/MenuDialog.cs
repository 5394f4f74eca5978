/*
 * Shows an in-game menu dialog that slides in, with buttons for a shop, help, a dictionary screen,
 * sound effect and music toggles, three document pages, and a close area. Taps on the main buttons
 * only record the choice in selectedItem and set action to ChangeIcon. OnUpdate then moves a
 * selection marker on one update and acts on the choice on the next, either switching scene or
 * toggling a sound manager and its button image. The three document buttons share one handler that
 * switches straight to a Kiyaku scene, and the close area hides the dialog and clears
 * App.isGamePause.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using ObteVia;

/// <summary>
/// メニュー
/// </summary>
public class MenuDialog : CPDialog
{
	/// <summary>
	/// Member names must match the suffix of the Image_Select_ widget names, because setImageIcon
	/// builds the widget name from ToString. SceneDict has no such widget, so selecting it clears
	/// every marker, and OnUpdate does nothing for it.
	/// </summary>
	public enum SelectedItem{
		Shop,
		Help,
		Dict,
		SE,
		BGM,
		SceneDict
	};
	
	/// <summary>
	/// Drives a two-step state machine read in OnUpdate. Taps set ChangeIcon; the next update moves
	/// the marker and sets ChangePage; the update after that acts on the choice and returns to
	/// None.
	/// </summary>
	public enum Action{
		None,
		ChangeIcon,
		ChangePage
	};
	
	/// <summary>
	/// Chosen from the tapped widget's Name in kiyakuTapEventHandler and passed to the Kiyaku
	/// scene.
	/// </summary>
	public enum SelectedKiyaku{
		RiyouKiyaku,
		Toiawase,
		Policy
	};
	
    ImageBox ImageBox_1;
    ImageBox Image_Shop;
    ImageBox Image_Help;
    ImageBox Image_Dict;
    ImageBox Image_SE;
    ImageBox Image_BGM;
    ImageBox Image_Back;
    ImageBox Image_Select_Shop;
    ImageBox Image_Select_Help;
    ImageBox Image_Select_Dict;
    ImageBox Image_Select_SE;
    ImageBox Image_Select_BGM;
    ImageBox Image_Kiyaku;
    ImageBox Image_Toiawase;
    ImageBox Image_policy;
    /// <summary>
    /// An invisible tap target (no image is ever set) that holds the close detector. At 80x80 from
    /// (385,16) it spans x 385 to 465 and y 16 to 96, which covers the close button drawn at x 427
    /// to 462 and y 25 to 65.
    /// </summary>
    ImageBox Image_Back_Area;

    private TapGestureDetector backTapGesture;
    private TapGestureDetector shopTapGesture;
    private TapGestureDetector helpTapGesture;
    private TapGestureDetector dictTapGesture;
    private TapGestureDetector SETapGesture;
    private TapGestureDetector BGMTapGesture;
    private TapGestureDetector kiyakuTapGesture;
    private TapGestureDetector toiawaseTapGesture;
    private TapGestureDetector policyTapGesture;

    /// <summary>
    /// Public. It is set by the constructor and the tap handlers, and read by OnUpdate and
    /// setImageIcon.
    /// </summary>
    public SelectedItem selectedItem;
    public Action action;
    public SelectedKiyaku selectedKiyaku;
	
    /// <summary>
    /// Creates every child, names it and adds it in order. The Name strings are compared later by
    /// kiyakuTapEventHandler and setImageIcon, so they must stay in step with those string checks.
    /// </summary>
    private void InitializeWidget()
    {
        ImageBox_1 = new ImageBox();
        ImageBox_1.Name = "ImageBox_1";
        Image_Shop = new ImageBox();
        Image_Shop.Name = "Image_Shop";
        Image_Help = new ImageBox();
        Image_Help.Name = "Image_Help";
        Image_Dict = new ImageBox();
        Image_Dict.Name = "Image_Dict";
        Image_SE = new ImageBox();
        Image_SE.Name = "Image_SE";
        Image_BGM = new ImageBox();
        Image_BGM.Name = "Image_BGM";
        Image_Back = new ImageBox();
        Image_Back.Name = "Image_Back";
        Image_Select_Shop = new ImageBox();
        Image_Select_Shop.Name = "Image_Select_Shop";
        Image_Select_Help = new ImageBox();
        Image_Select_Help.Name = "Image_Select_Help";
        Image_Select_Dict = new ImageBox();
        Image_Select_Dict.Name = "Image_Select_Dict";
        Image_Select_SE = new ImageBox();
        Image_Select_SE.Name = "Image_Select_SE";
        Image_Select_BGM = new ImageBox();
        Image_Select_BGM.Name = "Image_Select_BGM";
        Image_Kiyaku = new ImageBox();
        Image_Kiyaku.Name = "Image_Kiyaku";
        Image_Toiawase = new ImageBox();
        Image_Toiawase.Name = "Image_Toiawase";
        Image_policy = new ImageBox();
        Image_policy.Name = "Image_policy";
        Image_Back_Area = new ImageBox();
        Image_Back_Area.Name = "Image_Back_Area";

        // 表示時に画像を読み込む
        this.Showing += new EventHandler((sender, e) =>
        {
            // Runs on every Showing and creates fresh assets each time. The SE, BGM and marker
            // images are not loaded here; they depend on state and are set by the constructor,
            // OnUpdate and setImageIcon.
            ImageBox_1.Image = new ImageAsset(Language.name("/Application/assets/images/menu/menu_base.png"));
            Image_Shop.Image = new ImageAsset(Language.name("/Application/assets/images/menu/shop_button.png"));
            Image_Help.Image = new ImageAsset(Language.name("/Application/assets/images/menu/help-button.png"));
            Image_Dict.Image = new ImageAsset(Language.name("/Application/assets/images/menu/monster_zukan-button.png"));
            Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/menu/close-button.png"));
            Image_Kiyaku.Image = new ImageAsset(Language.name("/Application/assets/images/menu/kiyaku_button.png"));
            Image_Toiawase.Image = new ImageAsset(Language.name("/Application/assets/images/menu/toiawase_button.png"));
            Image_policy.Image = new ImageAsset(Language.name("/Application/assets/images/menu/privacy_button.png"));
        });

        // These start empty. The constructor fills the SE and BGM images from the sound managers,
        // and setImageIcon gives a marker image only to the selected item.
        Image_SE.Image = null;
        Image_BGM.Image = null;
        Image_Select_Shop.Image = null;
        Image_Select_Help.Image = null;
        Image_Select_Dict.Image = null;
        Image_Select_SE.Image = null;
        Image_Select_BGM.Image = null;
        Image_Back_Area.Image = null;

        // Zero alpha makes the background filter fully transparent.
        this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);

        // Every child is an ImageBox, and setImageIcon casts each child to ImageBox in its
        // foreach. Adding a child of another widget type would throw InvalidCastException there.
        this.AddChildLast(ImageBox_1);
        this.AddChildLast(Image_Shop);
        this.AddChildLast(Image_Help);
        this.AddChildLast(Image_Dict);
        this.AddChildLast(Image_SE);
        this.AddChildLast(Image_BGM);
        this.AddChildLast(Image_Back);
        this.AddChildLast(Image_Select_Shop);
        this.AddChildLast(Image_Select_Help);
        this.AddChildLast(Image_Select_Dict);
        this.AddChildLast(Image_Select_SE);
        this.AddChildLast(Image_Select_BGM);
        this.AddChildLast(Image_Kiyaku);
        this.AddChildLast(Image_Toiawase);
        this.AddChildLast(Image_policy);
        this.AddChildLast(Image_Back_Area);

        this.ShowEffect = new SlideInEffect()
        {
            Time = 800f,
            MoveDirection = FourWayDirection.Left,
        };

        SetWidgetLayout();
    }

    /// <summary>
    /// Fixed 491x400 layout, the same size as ImageBox_1. The left buttons sit at x 105 and step
    /// down by 50 px, then 55 px (y 35, 85, 135, 190, 245). Each marker sits at x 38, 8 px above
    /// its button (27 for 35). The document buttons form a second column at x 300.
    /// </summary>
    public void SetWidgetLayout()
    {
        this.SetPosition(0f, 0f);
        this.SetSize(491f, 400f);
        this.Anchors = Anchors.None;

        ImageBox_1.SetPosition(0f, 0f);
        ImageBox_1.SetSize(491f, 400f);
        ImageBox_1.Anchors = Anchors.None;
        ImageBox_1.Visible = true;

        Image_Shop.SetPosition(105f, 35f);
        Image_Shop.SetSize(147f, 36.4f);
        Image_Shop.Anchors = Anchors.None;
        Image_Shop.Visible = true;

        Image_Help.SetPosition(105f, 85f);
        Image_Help.SetSize(147f, 36.4f);
        Image_Help.Anchors = Anchors.None;
        Image_Help.Visible = true;

        Image_Dict.SetPosition(105f, 135f);
        Image_Dict.SetSize(147f, 36.4f);
        Image_Dict.Anchors = Anchors.None;
        Image_Dict.Visible = true;

        Image_SE.SetPosition(105f, 190f);
        Image_SE.SetSize(147f, 36.4f);
        Image_SE.Anchors = Anchors.None;
        Image_SE.Visible = true;

        Image_BGM.SetPosition(105f, 245f);
        Image_BGM.SetSize(147f, 36.4f);
        Image_BGM.Anchors = Anchors.None;
        Image_BGM.Visible = true;

        Image_Back.SetPosition(427f, 25f);
        Image_Back.SetSize(35f, 40f);
        Image_Back.Anchors = Anchors.None;
        Image_Back.Visible = true;

        // Marker widgets. setImageIcon matches their names against selectedItem, and their images
        // stay null until their item is selected.
        Image_Select_Shop.SetPosition(38f, 27f);
        Image_Select_Shop.SetSize(67.9f, 42.7f);
        Image_Select_Shop.Anchors = Anchors.None;
        Image_Select_Shop.Visible = true;

        Image_Select_Help.SetPosition(38f, 77f);
        Image_Select_Help.SetSize(67.9f, 42.7f);
        Image_Select_Help.Anchors = Anchors.None;
        Image_Select_Help.Visible = true;

        Image_Select_Dict.SetPosition(38f, 127f);
        Image_Select_Dict.SetSize(67.9f, 42.7f);
        Image_Select_Dict.Anchors = Anchors.None;
        Image_Select_Dict.Visible = true;

        Image_Select_SE.SetPosition(38f, 182f);
        Image_Select_SE.SetSize(67.9f, 42.7f);
        Image_Select_SE.Anchors = Anchors.None;
        Image_Select_SE.Visible = true;

        Image_Select_BGM.SetPosition(38f, 237f);
        Image_Select_BGM.SetSize(67.9f, 42.7f);
        Image_Select_BGM.Anchors = Anchors.None;
        Image_Select_BGM.Visible = true;

        Image_Kiyaku.SetPosition(300f, 85f);
        Image_Kiyaku.SetSize(147f, 36.4f);
        Image_Kiyaku.Anchors = Anchors.None;
        Image_Kiyaku.Visible = true;

        Image_Toiawase.SetPosition(300f, 135f);
        Image_Toiawase.SetSize(147f, 36.4f);
        Image_Toiawase.Anchors = Anchors.None;
        Image_Toiawase.Visible = true;

        Image_policy.SetPosition(300f, 190f);
        Image_policy.SetSize(147f, 36.4f);
        Image_policy.Anchors = Anchors.None;
        Image_policy.Visible = true;

        Image_Back_Area.SetPosition(385f, 16f);
        Image_Back_Area.SetSize(80f, 80f);
        Image_Back_Area.Anchors = Anchors.None;
        Image_Back_Area.Visible = true;
    }

    /// <summary>
    /// Defaults to Shop, so a plain new MenuDialog() shows the marker beside the shop button.
    /// </summary>
    public MenuDialog(SelectedItem _selectedItem = SelectedItem.Shop)
    {
        // Touches outside the dialog don't hide it; it closes only through the close area or a
        // scene change made by its handlers.
        this.HideOnTouchOutside = false;
        InitializeWidget();

        // SE・BGMボタンの画像
        Image_SE.Image = new ImageAsset(ObteVia.SoundManager.enable ? Language.name("/Application/assets/images/menu/SE_on-button.png") : Language.name("/Application/assets/images/menu/SE_off-button.png"));
        Image_BGM.Image = new ImageAsset(ObteVia.BgmManager.enable ? Language.name("/Application/assets/images/menu/BGM_on-button.png") : Language.name("/Application/assets/images/menu/BGM_off-button.png"));

        // 閉じるボタン
        backTapGesture = new TapGestureDetector();
        backTapGesture.TapDetected += new EventHandler<TapEventArgs>(backTapEventHandler);
        // Attached to the invisible Image_Back_Area rather than Image_Back, so the larger 80x80
        // region receives the tap.
        Image_Back_Area.AddGestureDetector(backTapGesture);

        // ショップボタン
        shopTapGesture = new TapGestureDetector();
        shopTapGesture.TapDetected += new EventHandler<TapEventArgs>(shopTapEventHandler);
        Image_Shop.AddGestureDetector(shopTapGesture);

        // ヘルプボタン
        helpTapGesture = new TapGestureDetector();
        helpTapGesture.TapDetected += new EventHandler<TapEventArgs>(helpTapEventHandler);
        Image_Help.AddGestureDetector(helpTapGesture);

        // 図鑑ボタン
        dictTapGesture = new TapGestureDetector();
        dictTapGesture.TapDetected += new EventHandler<TapEventArgs>(dictTapEventHandler);
        Image_Dict.AddGestureDetector(dictTapGesture);

        // SEボタン
        SETapGesture = new TapGestureDetector();
        SETapGesture.TapDetected += new EventHandler<TapEventArgs>(SETapEventHandler);
        Image_SE.AddGestureDetector(SETapGesture);

        // BGMボタン
        BGMTapGesture = new TapGestureDetector();
        BGMTapGesture.TapDetected += new EventHandler<TapEventArgs>(BGMTapEventHandler);
        Image_BGM.AddGestureDetector(BGMTapGesture);

        // 利用規約・問い合わせ・プライバシーポリシーボタン
        kiyakuTapGesture = new TapGestureDetector();
        kiyakuTapGesture.TapDetected += new EventHandler<TapEventArgs>(kiyakuTapEventHandler);
        Image_Kiyaku.AddGestureDetector(kiyakuTapGesture);

        toiawaseTapGesture = new TapGestureDetector();
        // The same handler serves all three document buttons and tells them apart by the tapped
        // widget's Name.
        toiawaseTapGesture.TapDetected += new EventHandler<TapEventArgs>(kiyakuTapEventHandler);
        Image_Toiawase.AddGestureDetector(toiawaseTapGesture);

        policyTapGesture = new TapGestureDetector();
        policyTapGesture.TapDetected += new EventHandler<TapEventArgs>(kiyakuTapEventHandler);
        Image_policy.AddGestureDetector(policyTapGesture);

        selectedItem = _selectedItem;
        // Must follow InitializeWidget, since it walks the children that method added.
        setImageIcon();
    }

    /// <summary>
    /// 閉じるボタンイベント
    /// </summary>
    private void backTapEventHandler(object sender, TapEventArgs e)
    {
        // Hides immediately rather than through OnUpdate, and clears the global pause flag.
        this.Hide();
        App.isGamePause = false;
    }

    /// <summary>
    /// ショップボタンイベント
    /// </summary>
    private void shopTapEventHandler(object sender, TapEventArgs e)
    {
        // Only records the choice. The scene change happens two updates later in OnUpdate.
        ObteVia.SoundManager.Play("select", false, 0.1f, 0f);
        selectedItem = SelectedItem.Shop;
        action = Action.ChangeIcon;
    }

    /// <summary>
    /// 図鑑ボタンイベント
    /// </summary>
    private void dictTapEventHandler(object sender, TapEventArgs e)
    {
        ObteVia.SoundManager.Play("select", false, 0.1f, 0f);
        selectedItem = SelectedItem.Dict;
        action = Action.ChangeIcon;
    }

    /// <summary>
    /// ヘルプボタンイベント
    /// </summary>
    private void helpTapEventHandler(object sender, TapEventArgs e)
    {
        ObteVia.SoundManager.Play("select", false, 0.1f, 0f);
        selectedItem = SelectedItem.Help;
        action = Action.ChangeIcon;
    }

    /// <summary>
    /// SEボタンイベント
    /// </summary>
    private void SETapEventHandler(object sender, TapEventArgs e)
    {
        // Unlike the shop, help and dictionary buttons, this plays no select sound. OnUpdate later
        // flips the sound effect setting.
        selectedItem = SelectedItem.SE;
        action = Action.ChangeIcon;
    }

    /// <summary>
    /// BGMボタンイベント
    /// </summary>
    private void BGMTapEventHandler(object sender, TapEventArgs e)
    {
        selectedItem = SelectedItem.BGM;
        action = Action.ChangeIcon;
    }

    /// <summary>
    /// 利用規約ボタンイベント
    /// </summary>
    private void kiyakuTapEventHandler(object sender, TapEventArgs e)
    {
		// Names must equal the strings set in InitializeWidget. An unmatched name leaves
		// selectedKiyaku at its previous value, which starts as RiyouKiyaku.
		switch(e.Source.Name)
		{
			case "Image_Kiyaku":
				selectedKiyaku = SelectedKiyaku.RiyouKiyaku;
				break;
			case "Image_Toiawase":
				selectedKiyaku = SelectedKiyaku.Toiawase;
				break;
			case "Image_policy":
				selectedKiyaku = SelectedKiyaku.Policy;
				break;
		}		
        // SEを鳴らす
        ObteVia.SoundManager.Play("select", false, 0.1f, 0f);

        // ダイアログを閉じ、規約シーンへ。
        this.Hide();
        // Bypasses the action state machine, so no marker is moved before the scene changes.
        UISystem.SetScene(new Kiyaku(selectedKiyaku));
    }

    protected override void OnUpdate(float elapsedTime)
    {
        base.OnUpdate(elapsedTime);

        // 画面遷移
        if (action == Action.ChangePage)
        {
            // Reached on the update after ChangeIcon was handled. The ChangePage check comes
            // before the ChangeIcon one so that the marker move and the action happen on separate
            // updates, not in the same call.
            switch (selectedItem)
            {
                case SelectedItem.Shop:
                    this.Hide();
                    UISystem.SetScene(new Shop());
                    break;
                case SelectedItem.Help:
                    this.Hide();
                    UISystem.SetScene(new Help());
                    break;
                case SelectedItem.Dict:
                    this.Hide();
                    UISystem.SetScene(new Dictionary(0, true));
                    break;
                case SelectedItem.SE:
                    // Toggles the setting, then reads enable back to pick the on or off button
                    // image. The dialog stays open.
                    ObteVia.SoundManager.SetEnable(!ObteVia.SoundManager.enable);
                    Image_SE.Image = new ImageAsset(ObteVia.SoundManager.enable ? Language.name("/Application/assets/images/menu/SE_on-button.png") : Language.name("/Application/assets/images/menu/SE_off-button.png"));
                    break;
                case SelectedItem.BGM:
                    ObteVia.BgmManager.SetEnable(!ObteVia.BgmManager.enable);
                    Image_BGM.Image = new ImageAsset(ObteVia.BgmManager.enable ? Language.name("/Application/assets/images/menu/BGM_on-button.png") : Language.name("/Application/assets/images/menu/BGM_off-button.png"));
                    break;
            }
            // The reset makes each tap act once. With action at None, the ChangeIcon block below
            // is skipped on this update.
            action = Action.None;
        }

        // 選択アイコン変更
        if (action == Action.ChangeIcon)
        {
            setImageIcon();
            // Deferring to the next update means the new marker is set before the scene change or
            // toggle runs.
            action = Action.ChangePage;
        }
    }

    /// <summary>
    /// 選択中の項目にアイコンを表示する
    /// </summary>
    private void setImageIcon()
    {
        // For example, with Help selected, Image_Select_Help gets menu_select.png and the other
        // four markers are cleared. The null check keeps the existing asset when the same item is
        // tapped again.
        foreach (ImageBox imageBox in this.Children)
        {
            if (imageBox.Name.Contains("Image_Select"))
            {
                if (imageBox.Name.Equals("Image_Select_" + selectedItem.ToString()))
                {
                    if (imageBox.Image == null)
                    {
                        // Unlike the other assets, this path is not passed through Language.name.
                        imageBox.Image = new ImageAsset("/Application/assets/images/menu/menu_select.png");
                    }
                }
                else
                {
                    imageBox.Image = null;
                }
            }
        }
    }
}
