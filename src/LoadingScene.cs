using System.IO;
using Sce.PlayStation.HighLevel.UI;
using ObteVia;

namespace UICatalog
{
	/// <summary>
	/// 起動時の読み込み: registers the sounds and music the game plays, creates the game and shows
	/// the title, which leads to the game scene.
	/// </summary>
	public class LoadingScene : CPScene
	{
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);

			App.soundFactory.Add ("CoinA", "/Application/assets/sounds/CoinA.wav");
			App.soundFactory.Add ("select", "/Application/assets/sounds/select.wav");
			App.bgmFactory.Add ("BasicA", "/Application/assets/music/BasicA.mp3");
			App.bgmFactory.Add ("SpecialDracula", "/Application/assets/music/SpecialDracula.mp3");
			App.bgmFactory.Add ("SpecialFranken", "/Application/assets/music/SpecialFranken.mp3");
			App.bgmFactory.Add ("SpecialKaibutsukun", "/Application/assets/music/SpecialKaibutsukun.mp3");
			App.bgmFactory.Add ("SpecialKing", "/Application/assets/music/SpecialKing.mp3");

			// 初回起動: no save data yet, so the game scene shows the help first.
			bool isFirst = !File.Exists ("/Documents/savedata.dat");

			App.game = new Game ();
			App.game.Init (App.graphics);

			UISystem.SetScene (new TitleScene (new GameScene (App.graphics, isFirst)));
		}
	}
}
