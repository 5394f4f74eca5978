/*
 * Shows a full-screen title image, then moves to the scene given to the constructor. The move
 * happens on a tap or after a fixed number of updates, whichever comes first. next() installs that
 * scene in the UI system and calls Start on it when it is a GameScene.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Jitter.LinearMath;
using Sce.PlayStation.Core.Imaging;

namespace ObteVia
{
	public class TitleScene : CPScene
	{
		private const int wait = 250;
		int frame = 0;
		private CPScene nextScene;
		private ImageBox Image_Back;
		void InitializeWidget()
		{
			Image_Back = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			Image_Back.Name = "Image_Back";
			Image_Back.Image = new global::Sce.PlayStation.HighLevel.UI.ImageAsset(Language.name("/Application/assets/images/title/title_09.png"));		
			this.RootWidget.AddChildLast(Image_Back);
			SetWidgetLayout();
		}

		public void SetWidgetLayout()
		{
			this.DesignWidth = App.Width;
			this.DesignHeight = App.Height;

			Image_Back.SetPosition(0.0f, 0.0f);
			// The image covers the whole design area, so a tap anywhere triggers next().
			Image_Back.SetSize(App.Width, App.Height);
			Image_Back.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			Image_Back.Visible=true;
		}
		
		public TitleScene (CPScene nextScene)
		{
			InitializeWidget();
			this.nextScene = nextScene;
			TapGestureDetector gestureDetector = new TapGestureDetector();
			gestureDetector.TapDetected += (object sender, TapEventArgs e) => {
				next();
			};
			this.Image_Back.AddGestureDetector(gestureDetector);

		
		}

		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			// Post-increment compares the old count, so next() first runs on the 252nd update,
			// when frame was 251.
			if (frame++ > wait)
			{
				next();
			}
		}
		
		private void next()
		{
			UISystem.SetScene (nextScene);
			// Only a GameScene gets Start called; other scenes are just set.
			if (nextScene is GameScene) {
				((GameScene)nextScene).Start();
			}
		}

	}
}
