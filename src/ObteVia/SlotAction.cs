/*
 * Defines the reel symbols of a slot. Each subclass stores its reel image path, passed through
 * Language.name, and overrides Win to give the reward. Coin symbols spawn coin bodies through
 * BodySpriteFactory at Coin.RandomPosition(true, false, false), and most add a twinkle popup at
 * the new coin's body position. Character symbols instead queue an effect type on
 * App.game.specialEffectManager. Each override calls base.Win first, which does nothing here.
 */
namespace ObteVia
{
	//通常スロット
	public class SlotAction
	{
		/// <summary>
		/// This is the texture path shown for the symbol on the reel. The base constructor leaves
		/// it null, so each subclass sets it.
		/// </summary>
		public string image;

		public SlotAction()
		{
		}

		/// <summary>
		/// This hook runs when the symbol wins. The base version is empty, so a plain SlotAction
		/// gives no reward.
		/// </summary>
		public virtual void Win()
		{
		}
	}

	public class CoinCSlotAction : SlotAction
	{
		public CoinCSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/C.png");
		}

		public override void Win()
		{
			base.Win();
			for (int i = 0; i < 3; i++)
			{
				// Each win spawns three CoinC bodies, with no twinkle popup.
				BodySpriteFactory.Create<CoinC>(Coin.RandomPosition(true, false, false), true);
			}
		}
	}

	public class CoinDSlotAction : SlotAction
	{
		public CoinDSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/D.png");
		}

		public override void Win()
		{
			base.Win();
			for (int i = 0; i < 1; i++)
			{
				// Each win spawns a single CoinD, also without a twinkle.
				BodySpriteFactory.Create<CoinD>(Coin.RandomPosition(true, false, false), true);
			}
		}
	}

	public class CoinESlotAction : SlotAction
	{
		public CoinESlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/E.png");
		}

		public override void Win()
		{
			base.Win();
			for (int i = 0; i < 2; i++)
			{
				// Each win spawns two CoinE, and each twinkles at its own position. This is why
				// the result of Create is kept.
				var coin = BodySpriteFactory.Create<CoinE>(Coin.RandomPosition(true, false, false), true);
				PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
			}
		}
	}

	public class CoinFSlotAction : SlotAction
	{
		public CoinFSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/F.png");
		}

		public override void Win()
		{
			base.Win();
			for (int i = 0; i < 1; i++)
			{
				// Each win spawns one CoinF with a twinkle; the loop runs only once.
				var coin = BodySpriteFactory.Create<CoinF>(Coin.RandomPosition(true, false, false), true);
				PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
			}
		}
	}

	public class CoinISlotAction : SlotAction
	{
		public CoinISlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/I.png");
		}

		public override void Win()
		{
			base.Win();
			// CoinI, like J, K and L below, spawns exactly one coin with a twinkle and uses no
			// loop.
			var coin = BodySpriteFactory.Create<CoinI>(Coin.RandomPosition(true, false, false), true);
			PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
		}
	}

	public class CoinJSlotAction : SlotAction
	{
		public CoinJSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/J.png");
		}

		public override void Win()
		{
			base.Win();
			var coin = BodySpriteFactory.Create<CoinJ>(Coin.RandomPosition(true, false, false), true);
			PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
		}
	}

	public class CoinKSlotAction : SlotAction
	{
		public CoinKSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/K.png");
		}

		public override void Win()
		{
			base.Win();
			var coin = BodySpriteFactory.Create<CoinK>(Coin.RandomPosition(true, false, false), true);
			PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
		}
	}

	public class CoinLSlotAction : SlotAction
	{
		public CoinLSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/L.png");
		}

		public override void Win()
		{
			base.Win();
			var coin = BodySpriteFactory.Create<CoinL>(Coin.RandomPosition(true, false, false), true);
			PopupManager.ShowTwinkle(coin.body.position, new Sce.PlayStation.Core.Vector2(7f, 10f));
		}
	}

	public class DraculaSlotAction : SlotAction
	{
		public DraculaSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/Dracula.png");
		}

		public override void Win()
		{
			base.Win();
			// Dracula, Franken, Kaibutukun and King spawn nothing on a win. They only enqueue
			// their own effect type on the game's special effect manager, and they differ from
			// each other only in that type and their image.
			App.game.specialEffectManager.Enqueue<DraculaEffect>();
		}
	}

	public class FrankenSlotAction : SlotAction
	{
		public FrankenSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/Franken.png");
		}

		public override void Win()
		{
			base.Win();
			App.game.specialEffectManager.Enqueue<FrankenEffect>();
		}
	}

	public class KaibutukunSlotAction : SlotAction
	{
		public KaibutukunSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/Kaibutu.png");
		}

		public override void Win()
		{
			base.Win();
			App.game.specialEffectManager.Enqueue<KaibutukunEffect>();
		}
	}

	public class KingSlotAction : SlotAction
	{
		public KingSlotAction()
		{
			image = Language.name("/Application/assets/Textures/slot/King.png");
		}

		public override void Win()
		{
			base.Win();
			App.game.specialEffectManager.Enqueue<KingEffect>();
		}
	}
}
