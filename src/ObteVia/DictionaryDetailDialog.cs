/*
 * Shows a fading dialog with a numbered detail image and a small badge image over its lower part.
 * The constructor builds both image boxes and picks their files from the popup type. It then wires
 * a tap on the large image to hide the dialog. Hiding the dialog clears App.isGamePause.
 */
using Sce.PlayStation.HighLevel.UI;

namespace ObteVia
{
	public class DictionaryDetailDialog : CPDialog
	{
		private ImageBox ImageBox_1;
		private ImageBox ImageBox_2;
		private TapGestureDetector backTapGesture;
		
		/// <summary>
		/// ポップアップするテクスチャーの種類
		/// </summary>
		public PopUpType popUpType;
		public enum PopUpType
		{
			Monster,
			Scene
		}
		
		public bool isMenuDialog;
		/// <summary>
		/// Define UI here.
		/// </summary>
		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}

		private void InitializeWidget (LayoutOrientation orientation)
		{
			ImageBox_2 = new global::Sce.PlayStation.HighLevel.UI.ImageBox ();
			ImageBox_2.Name = "ImageBox_2";
			ImageBox_2.Image = null;

			ImageBox_1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox ();
			ImageBox_1.Name = "ImageBox_1";
			ImageBox_1.Image = null;


			// ImageBox_1 is added after ImageBox_2, so the badge is layered above the detail
			// image.
			AddChildLast (ImageBox_2);
			AddChildLast (ImageBox_1);


			SetWidgetLayout (orientation);			
		}
		
		/// <summary>
		/// Set widget layout.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			// The zero alpha makes the background filter fully transparent.
			this.BackgroundFilterColor		= new global::Sce.PlayStation.HighLevel.UI.UIColor(1.0f,1.0f,1.0f,0.0f);
			
			// Arrange widgets
			this.Width						= 660.0f;
			this.Height						= 371.0f;
			
			// The detail image fills the whole 660 by 371 dialog, so a tap anywhere on it reaches
			// backTapGesture.
			ImageBox_2.SetSize(660.0f, 371.0f);
			ImageBox_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			ImageBox_2.Visible=true;

			// An x of 195 centres the 240-wide badge in the 660-wide dialog (195 + 240 + 195 =
			// 660).
			ImageBox_1.SetPosition(195.0f, 285.0f);
			ImageBox_1.SetSize(240.0f, 150.0f);
			ImageBox_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			ImageBox_1.Visible=true;
		}


		public DictionaryDetailDialog (int num, PopUpType popupType = PopUpType.Monster): base (
			new FadeInEffect (null, 300.0f, FadeInEffectInterpolator.EaseOutQuad),
			new FadeOutEffect (null, 300.0f, FadeOutEffectInterpolator.EaseOutQuad),
			false
			                                              )			
		{
			
			InitializeWidget ();
			
			switch (popupType) {
			case PopUpType.Monster:
				ImageBox_1.Image = new ImageAsset(Language.name("/Application/assets/images/game/newzukanget.png"));
				// The file number is num + 1, padded to at least two digits: num 0 gives
				// sce_kaibutsu_01.png, num 9 gives _10, and num 99 gives _100.
				ImageBox_2.Image = new ImageAsset(Language.name("/Application/assets/images/detail/sce_kaibutsu_"+(num+1).ToString().PadLeft(2,'0')+".png"));
				break;
			}
			
			backTapGesture = new TapGestureDetector();
			backTapGesture.TapDetected += (object sender, TapEventArgs e) => {
				this.Hide();
			};
			
			this.ImageBox_2.AddGestureDetector(backTapGesture);


			

			// The game pause flag is cleared on every hide, whether it comes from the tap or from
			// other code.
			this.Hidden += (sender, e) => {
				App.isGamePause = false;

			};

		}
	}
}
