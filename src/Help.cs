/*
 * Pages through a fixed list of help pictures in one full-screen box, with left and right arrows
 * and a back button, each served by a larger invisible tap area. setHelpPage is the only method
 * that loads a page picture: it unloads the current one, loads the picture for currentPage and
 * shows or hides the arrows. The before and next handlers only step currentPage and call it. Back
 * sets up a MenuDialog with Help selected and shows it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

/// <summary>
/// Help viewer that pages through its pictures, one at a time.
/// </summary>
public class Help : ObteVia.CPScene
{
	private ImageBox ImageBox_1;
	private ImageBox Image_Before;
	private ImageBox Image_Back;
	private ImageBox Image_Next;
	private ImageBox Image_Before_Area;
	private ImageBox Image_Back_Area;
	private ImageBox Image_Next_Area;

	private TapGestureDetector backTapGesture;
	private TapGestureDetector beforeTapGesture;
	private TapGestureDetector nextTapGesture;

	private void InitializeWidget ()
	{
		ImageBox_1 = new ImageBox();
		ImageBox_1.Name = "ImageBox_1";
		Image_Before = new ImageBox();
		Image_Before.Name = "Image_Before";
		Image_Back = new ImageBox();
		Image_Back.Name = "Image_Back";
		Image_Next = new ImageBox();
		Image_Next.Name = "Image_Next";
		Image_Before_Area = new ImageBox();
		Image_Before_Area.Name = "Image_Before_Area";
		Image_Back_Area = new ImageBox();
		Image_Back_Area.Name = "Image_Back_Area";
		Image_Next_Area = new ImageBox();
		Image_Next_Area.Name = "Image_Next_Area";

		ImageBox_1.Image = null;
		
		// Arrow and back images reload on every Showing event, while the page picture is loaded
		// separately by setHelpPage.
		this.Showing += (object sender, EventArgs e) => {
			Image_Before.Image = new ImageAsset(Language.name("/Application/assets/images/help/left-button.png"));
			Image_Back.Image = new ImageAsset(Language.name("/Application/assets/images/help/back-button.png"));
			Image_Next.Image = new ImageAsset(Language.name("/Application/assets/images/help/right-button.png"));
		};
		
		Image_Before_Area.Image = null;
		Image_Back_Area.Image = null;
		Image_Next_Area.Image = null;

		this.RootWidget.AddChildLast(ImageBox_1);
		this.RootWidget.AddChildLast(Image_Before);
		this.RootWidget.AddChildLast(Image_Back);
		this.RootWidget.AddChildLast(Image_Next);
		this.RootWidget.AddChildLast(Image_Before_Area);
		this.RootWidget.AddChildLast(Image_Back_Area);
		this.RootWidget.AddChildLast(Image_Next_Area);
		SetWidgetLayout();
	}

	public void SetWidgetLayout ()
	{
		float orgWindowHeight = 544.0f;
		base.DesignWidth = 960.0f;
		base.DesignHeight = base.DesignWidth * App.Height / App.Width;

		// Only Y positions are multiplied by DesignHeight / 544, and X and sizes stay in 960-wide
		// design units. On a 960x544 screen the factor is 1, so nothing moves.
		float reSizeHeight = base.DesignHeight / orgWindowHeight;

		ImageBox_1.SetPosition(0.0f, 0.0f);
		ImageBox_1.SetSize(base.DesignWidth, base.DesignHeight);
		ImageBox_1.Anchors = Anchors.None;
		ImageBox_1.Visible = true;

		Image_Before.SetPosition(5.0f, 213.0f);
		Image_Before.SetSize(60.6f, 109.8f);
		Image_Before.Anchors = Anchors.None;
		Image_Before.Visible = true;

		Image_Back.SetPosition(17.0f, 17.0f);
		Image_Back.SetSize(50.0f, 50.0f);
		Image_Back.Anchors = Anchors.None;
		Image_Back.Visible = true;

		Image_Next.SetPosition(896.0f, 213.0f);
		Image_Next.SetSize(60.6f, 109.8f);
		Image_Next.Anchors = Anchors.None;
		Image_Next.Visible = true;

		// Each tap area is larger than its icon and shares its centre. The 80x140 area at Y 198
		// and the 60.6x109.8 arrow at Y 213 both centre near Y 268, and the next area ends at the
		// 960 right edge.
		Image_Before_Area.SetPosition(0.0f, 198.0f);
		Image_Before_Area.SetSize(80.0f,140.0f);
		Image_Before_Area.Anchors = Anchors.None;
		Image_Before_Area.Visible = true;

		Image_Back_Area.SetPosition(2.0f, 2.0f);
		Image_Back_Area.SetSize(80.0f,80.0f);
		Image_Back_Area.Anchors = Anchors.None;
		Image_Back_Area.Visible = true;

		Image_Next_Area.SetPosition(880.0f, 198.0f);
		Image_Next_Area.SetSize(80.0f,140.0f);
		Image_Next_Area.Anchors = Anchors.None;
		Image_Next_Area.Visible = true;

		if (reSizeHeight != 0.0f) {
			foreach (Widget widget in this.RootWidget.Children) {
				if (widget is ImageBox) {
					var box = widget as ImageBox;
					box.SetPosition(box.X, (box.Y * reSizeHeight));
				}
			}
		}
	}

	/// <summary>
	/// The page count comes only from this array's length. Adding a name adds a page and moves the
	/// point where the next arrow hides.
	/// </summary>
	string[] pages = new string[]
	{
		"help_01.png",
		"help_02.png",
		"help_03.png",
		"help_04.png",
		"help_05.png"
	};
	/// <summary>
	/// Page numbers run from 1 to pages.Length; indexing uses currentPage - 1.
	/// </summary>
	private int currentPage = 1;

	public Help ()
	{
		InitializeWidget ();

		backTapGesture = new TapGestureDetector();
		backTapGesture.TapDetected += backTapEventHandler;
		Image_Back_Area.AddGestureDetector(backTapGesture);

		beforeTapGesture = new TapGestureDetector();
		beforeTapGesture.TapDetected += beforeTapEventHandler;
		Image_Before_Area.AddGestureDetector(beforeTapGesture);

		nextTapGesture = new TapGestureDetector();
		nextTapGesture.TapDetected += nextTapEventHandler;
		Image_Next_Area.AddGestureDetector(nextTapGesture);

		// Loads page 1, so the first screen opens with the before arrow hidden.
		setHelpPage();
	}
	
	void backTapEventHandler (object sender, TapEventArgs e)
	{
		App.SetupUI();
		MenuDialog menu = new MenuDialog(MenuDialog.SelectedItem.Help);
		menu.Show();
	}

	void beforeTapEventHandler (object sender, TapEventArgs e)
	{
		// There is no bounds check here. currentPage stays within 1..pages.Length because
		// setHelpPage hides the before area on page 1.
		currentPage --;
		setHelpPage();
	}

	void nextTapEventHandler (object sender, TapEventArgs e)
	{
		// Likewise, the next area is hidden on the last page.
		currentPage ++;
		setHelpPage();
	}

	void setHelpPage ()
	{
		// The previous page is dropped from the image cache before the next one is created.
		removeImagePerPage();

		// currentPage 3 reads pages[2], help_03.png, and reaches the final branch, showing both
		// arrows. currentPage 5 equals pages.Length and hides next.
		ImageBox_1.Image = new ImageAsset (Language.name("/Application/assets/images/help/"+pages[currentPage - 1]));

		// Page 1 is tested first, so with a single page the next button would still show.
		if (currentPage == 1)
		{
			Image_Before.Visible = false;
			Image_Before_Area.Visible = false;
			Image_Next.Visible = true;
			Image_Next_Area.Visible = true;
		}
		else if (currentPage == pages.Length)
		{
			Image_Before.Visible = true;
			Image_Before_Area.Visible = true;
			Image_Next.Visible = false;
			Image_Next_Area.Visible = false;
		}
		else
		{
			Image_Before.Visible = true;
			Image_Before_Area.Visible = true;
			Image_Next.Visible = true;
			Image_Next_Area.Visible = true;
		}
	}

	/// <summary>
	/// Unloads the shown picture from the ImageAsset cache by its file path, clears the box and
	/// forces a garbage collection. It does nothing while the box is empty, as on the first call
	/// from the constructor.
	/// </summary>
	void removeImagePerPage ()
	{
		if (ImageBox_1.Image != null)
		{
			ImageAsset.UnloadFromCache(ImageBox_1.Image.FilePath);
			ImageBox_1.Image = null;
			System.GC.Collect();
		}
	}
}
