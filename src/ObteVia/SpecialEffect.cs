using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;

using System.Collections.Generic;
using Jitter.LinearMath;

namespace ObteVia
{
	public class StoppingState : SState
	{
		SlotDrum slotDrum;
		
		public StoppingState (BodySprite parent):base(parent)
		{
			// Snapping the head panel and re-laying out aligns the panels before the drum stops.
			slotDrum = (SlotDrum)owner;
			slotDrum.panels[0].modelOffset.Y = slotDrum.headY;
			slotDrum.Layout();
			slotDrum.speed = 0;
		}
		public override void Update ()
		{
			base.Update ();
			// Runs once: the drum goes idle and the hit is checked on the same frame.
			slotDrum.state = new IdleState(slotDrum);
			App.game.slotBox.CheckHit();
		}
	}
	
	public class FallCoinState : SState
	{
		int numberOfCoin;
		ProbabilityTable<string> pTable;
		JVector defaultPosition;
		
		public FallCoinState (SpecialEffect parent, int numberOfCoin, JVector defaultPosition, string[] types, float[] table)
			:base(parent)
		{
			this.numberOfCoin = numberOfCoin;
			this.defaultPosition = defaultPosition;
			this.pTable = new ProbabilityTable<string>(table, types);
		}
		public FallCoinState (SpecialEffect parent, int numberOfCoin,  JVector defaultPosition, ProbabilityTable<string> pTable):base(parent)
		{
			this.numberOfCoin = numberOfCoin;
			this.pTable = pTable;
			this.defaultPosition = defaultPosition;
		}


		public override void Update ()
		{
			base.Update ();
			for( int i=0 ; i<numberOfCoin ; i++ ){
				JVector pos = Coin.RandomPosition(true, true, false, defaultPosition) ;
				string key = pTable.Next() ;
				// Keys are resolved with Type.GetType, so each must be a type name that call can
				// find; an unknown name gives null.
				Type T = Type.GetType(key);
				Coin coin = (Coin)BodySpriteFactory.Create(T, pos);
	}
			
			StateEnd = true;
		}
	}
	public class CoinUpgradeState : SState
	{
		
		
		public CoinUpgradeState (SpecialEffect parent):base(parent)
		{
		}
		
		public override void Update ()
		{
			base.Update ();
			List<Coin> coins = App.game.stage.GetCoins();
			
			List<Type> list = new List<Type>();
			list.Add (typeof(CoinA));
			list.Add (typeof(CoinB));
			list.Add (typeof(CoinC));
			list.Add (typeof(CoinD));
			list.Add (typeof(CoinE));
			list.Add (typeof(CoinF));
			list.Add (typeof(CoinI));
			list.Add (typeof(CoinJ));
			list.Add (typeof(CoinK));
			
			// At most the first 20 coins are upgraded per effect.
			int n = Math.Min(20, coins.Count);
			for(int i=0; i< n; i++){
				Coin coin = coins[i];
				// CoinD is never upgraded, and upgrades never produce CoinD: a landing on its
				// index is moved to 2 or 4.
				if( coin is CoinD){ continue; }
				
				int newIndex = list.IndexOf(coin.GetType());
				// Each coin moves up 1 or 2 places; a type not in the list starts at index -1,
				// giving 0 or 1.
				newIndex+= random.Next(1, 3);
				if(list.IndexOf(typeof(CoinD)) == newIndex){
					if(newIndex == 3){
						newIndex--;
					}else
					{
						newIndex++;
					}
				}
				
				// Clamped to the list, so CoinK and anything near the end stay CoinK.
				newIndex = Math.Max(Math.Min(list.Count-1, newIndex),0);
				Coin newCoin = (Coin)BodySpriteFactory.Create(list[newIndex], JVector.Zero, false);
				App.game.stage.Replace(coin, newCoin);
			}
	
			StateEnd = true;
		}
	}
	
	public class MoveState : SState
	{
		Vector3 delta;
		Vector3 dest;
		int frame = 0;
		int time;
		
		
		public MoveState (SpecialEffect parent, Vector3 dest, int time = 100):base(parent)
		{
			this.time = time;
			this.dest = dest;
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			// Delta is computed at start, not in the constructor, so it uses the offset reached
			// when this state begins.
			delta = new Vector3((dest.X-owner.modelOffset.X)/time,(dest.Y-owner.modelOffset.Y)/time,(dest.Z-owner.modelOffset.Z)/time);
		}
		
		public override void Update ()
		{
			base.Update ();
			owner.modelOffset += delta;
			// Applies delta for time+1 frames, so the move overshoots dest by one step.
			if( (frame=frame+1)>time ){ StateEnd = true;}
		}
	}
	
	public class FlashLightState : SState
	{
		float power;
		int n=1;

		
		public FlashLightState (SpecialEffect parent, float power = 0.05f):base(parent)
		{
			this.power = power;
		}

		public override void Update ()
		{
			base.Update ();
			
			// Same decaying curve as the camera shake; light strength swings around 1.3 for 100
			// frames.
			float f = 1/(n*power)*(float)Math.Sin (n * 0.5f);
			App.game.stage.gameShaderProgram.SetLightParameters(f+1.3f, 1.1f, 0.1f);
			if( (n=n+1) > 100 ){StateEnd = true;}
		}
	}
}
