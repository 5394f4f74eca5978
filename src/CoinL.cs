/*
 * A large cylinder-shaped coin whose drop starts the shared wall effect and shows a dialog and a
 * firework popup at the coin's body position.
 */
using Jitter.LinearMath;
using Jitter.Collision.Shapes;
using Sce.PlayStation.Core;
using ObteVia;

public class CoinL : Coin
{
	public CoinL(JVector position)
	{
		InitBody(new CylinderShape(0.8f,3.75f), position);
		InitModel (Language.name("/Application/assets/models/coins/coin_01(wall).mdx"));
		
	}
	public override void OnDrop ()
	{
		base.OnDrop ();
		App.game.wallEffect.Start();
		PopupManager.ShowDialog(this.body.position, Language.name("/Application/assets/Textures/wall.png"), 15f);
		PopupManager.ShowFirework (this.body.position, new Vector2(6f, 6f));
	}
}
