/*
 * Shows one numbered detail picture over a fixed base image, and a tap on the back button returns
 * to a Dictionary scene. The constructor builds and lays out the widgets, stores the number and
 * flag, hooks a tap detector to the invisible back area, then loads the picture. The number and
 * flag are passed unchanged to the Dictionary scene that replaces this one.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using ObteVia;

public class DictionaryDetail : ObteVia.CPScene
{
	/// <summary>
	/// The only id whose picture goes into ImageBox_Last instead of ImageBox_Normal; both boxes
	/// share one rectangle.
	/// </summary>
	private const int lastId = 61;
	private ImageBox ImageBox_Base;
	private ImageBox ImageBox_Last;
	private ImageBox ImageBox_Normal;
	private ImageBox Image_Back;
	private ImageBox Image_Back_Area;

	private TapGestureDetector backTapGesture;
	private int num = 1;
	private bool isMenuDialog;

	private void InitializeWidget ()
	{
		ImageBox_Base = new ImageBox();
		ImageBox_Base.Name = "ImageBox_Base";
		ImageBox_Last = new ImageBox();
		ImageBox_Last.Name = "ImageBox_Last";
		ImageBox_Normal = new ImageBox();
		ImageBox_Normal.Name = "ImageBox_Normal";
		Image_Back = new ImageBox();
		Image_Back.Name = "Image_Back";
		Image_Back_Area = new ImageBox();
		Image_Back_Area.Name = "Image_Back_Area";
		
		// The base and back-button images reload on every Showing event, while the other boxes
		// start empty.
		this.Showing += (object sender, EventArgs e) => {
			ImageBox_Base.Image = new ImageAsset(Language.name("/Application/assets/images/detail/monster_zukan_base.png"));
			Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/detail/back-button.png"));
		};
		
		ImageBox_Last.Image = null;
		ImageBox_Normal.Image = null;
		Image_Back_Area.Image = null;

		this.RootWidget.AddChildLast(ImageBox_Base);
		this.RootWidget.AddChildLast(ImageBox_Last);
		this.RootWidget.AddChildLast(ImageBox_Normal);
		this.RootWidget.AddChildLast(Image_Back);
		this.RootWidget.AddChildLast(Image_Back_Area);
		SetWidgetLayout();
	}

	public void SetWidgetLayout ()
	{
		float orgWindowHeight = 544.0f;
		base.DesignWidth = 960.0f;
		base.DesignHeight = base.DesignWidth * App.Height / App.Width;

		// Only Y positions are multiplied by this factor; X and sizes stay in 960-wide design
		// units. For a 1920x1080 screen DesignHeight is 960*1080/1920 = 540, so a box at Y 76
		// moves to about 75.4.
		float reSizeHeight = base.DesignHeight / orgWindowHeight;

		ImageBox_Base.SetPosition(0.0f, 0.0f);
		ImageBox_Base.SetSize(base.DesignWidth, base.DesignHeight);
		ImageBox_Base.Anchors = Anchors.None;
		ImageBox_Base.Visible = true;

		ImageBox_Last.SetPosition(143.0f, 76.0f);
		ImageBox_Last.SetSize(714.0f, 371.0f);
		ImageBox_Last.Anchors = Anchors.None;
		ImageBox_Last.Visible = true;

		ImageBox_Normal.SetPosition(143.0f, 76.0f);
		ImageBox_Normal.SetSize(714.0f, 371.0f);
		ImageBox_Normal.Anchors = Anchors.None;
		ImageBox_Normal.Visible = true;

		Image_Back.SetPosition(790.0f, 55.0f);
		Image_Back.SetSize(50.0f, 51.0f);
		Image_Back.Anchors = Anchors.None;
		Image_Back.Visible = true;

		// Transparent tap target around the 50x51 back button, sharing its centre at X 815.
		Image_Back_Area.SetPosition(775.0f, 40.0f);
		Image_Back_Area.SetSize(80.0f,80.0f);
		Image_Back_Area.Anchors = Anchors.None;
		Image_Back_Area.Visible = true;

		// Skipped when DesignHeight is zero, which would otherwise pull every box to Y 0.
		if (reSizeHeight != 0.0f) {
			foreach (Widget widget in this.RootWidget.Children) {
				if (widget is ImageBox) {
					var box = widget as ImageBox;
					box.SetPosition(box.X, (box.Y * reSizeHeight));
				}
			}
		}
	}

	public DictionaryDetail (int num, bool isMenuDialog)
	{
		InitializeWidget ();
		
		this.num = num;
		this.isMenuDialog = isMenuDialog;
		
		backTapGesture = new TapGestureDetector();
		backTapGesture.TapDetected += backTapEventHandler;
		Image_Back_Area.AddGestureDetector(backTapGesture);
		
		// Must follow the assignment of num, because the file name is built from it.
		SetImage();
	}

	private void SetImage()
	{
		// num is padded to two digits, so 7 gives sce_kaibutsu_07, while values of 100 or more
		// keep all their digits.
		ImageAsset image = new ImageAsset(Language.name("/Application/assets/images/detail/sce_kaibutsu_" + num.ToString().PadLeft(2, '0') + ".png"));
		if(num != lastId)
		{
			ImageBox_Normal.Image = image;
		}
		else
		{
			ImageBox_Last.Image = image;
		}
	}

	void backTapEventHandler (object sender, TapEventArgs e)
	{
		UISystem.SetScene(new Dictionary(num,isMenuDialog), null);
	}
}
