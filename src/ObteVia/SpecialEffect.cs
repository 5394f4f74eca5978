/*
 * Special effects and the states they run. A SpecialEffect holds a queue of SState objects and
 * runs them one at a time from Update. Effect subclasses fill the queue in Start, mostly pairing
 * waits on the model's motion frame with one-shot actions such as spawning coins, and end with
 * DestroyState. One-shot states set StateEnd in their first update, while timed ones count their
 * own updates.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;

using Jitter.LinearMath;

namespace ObteVia
{
	public class StoppingState : SState
	{
		SlotDrum slotDrum;
		
		/// <summary>
		/// Panel 0's model offset is reset to headY, Layout is called and speed is zeroed as soon
		/// as RollingState creates this state.
		/// </summary>
		public StoppingState (BodySprite parent):base(parent)
		{
			slotDrum = (SlotDrum)owner;
			slotDrum.panels[0].modelOffset.Y = slotDrum.headY;
			slotDrum.Layout();
			slotDrum.speed = 0;
		}
		public override void Update ()
		{
			base.Update ();
			// Lasts one update: the drum goes idle and the slot box is asked to check for a hit.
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
			// All coins spawn in a single update. Each takes a random position around
			// defaultPosition and a type key from pTable, which Type.GetType must resolve, and
			// BodySpriteFactory may reuse a dead coin of that type.
			for( int i=0 ; i<numberOfCoin ; i++ ){
				JVector pos = Coin.RandomPosition(true, true, false, defaultPosition) ;
				string key = pTable.Next() ;
				BodySpriteFactory.Create(Type.GetType(key), pos);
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
			
			// At most the first 20 coins on the stage are changed.
			int n = Math.Min(20, coins.Count);
			for(int i=0; i< n; i++){
				Coin coin = coins[i];
				if( coin is CoinD){ continue; }
				
				// Moves each coin one or two places up the type list, skips CoinD at index 3, then
				// clamps to the list. Examples: CoinB (1) plus 2 gives 3, which becomes 2, CoinC.
				// CoinK (8) plus 2 gives 10, which is clamped to 8. A type missing from the list
				// has index -1 and becomes CoinA or CoinB.
				int newIndex = list.IndexOf(coin.GetType());
				newIndex+= random.Next(1, 3);
				if(list.IndexOf(typeof(CoinD)) == newIndex){
					if(newIndex == 3){
						newIndex--;
					}else
					{
						newIndex++;
					}
				}
				
				newIndex = Math.Max(Math.Min(list.Count-1, newIndex),0);
				// Created without being added to the stage, because stage.Replace puts it in place
				// of the old coin.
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
			// Delta is taken from modelOffset when the state starts, not when it is built, so a
			// queued move carries on from wherever earlier states left the effect.
			delta = new Vector3((dest.X-owner.modelOffset.X)/time,(dest.Y-owner.modelOffset.Y)/time,(dest.Z-owner.modelOffset.Z)/time);
		}
		
		public override void Update ()
		{
			base.Update ();
			owner.modelOffset += delta;
			// Applies delta for time frames, so the move ends on dest.
			if( (frame=frame+1)>=time ){ StateEnd = true;}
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
			
			// A sine damped by 1/(n*power). With power 0.05, n=1 gives about 20*0.479=9.6, and the
			// swings shrink as n grows. The state ends after 100 updates.
			float f = 1/(n*power)*(float)Math.Sin (n * 0.5f);
			App.game.stage.gameShaderProgram.SetLightParameters(f+1.3f, 1.1f, 0.1f);
			if( (n=n+1) > 100 ){StateEnd = true;}
		}
	}

	/// <summary>
	/// 演出のベース: states are run one after another; an effect has no body and draws its model at
	/// modelOffset.
	/// </summary>
	public class SpecialEffect : BodySprite
	{
		protected Queue<SState> states = new Queue<SState>();
		protected SState currentState;

		public SpecialEffect ()
		{
		}

		public virtual void Start ()
		{
		}

		public override void Update ()
		{
			// 現在の状態が終わったら次の状態へ。IdleState は終わらない
			if (currentState == null || currentState.StateEnd) {
				// With the current state ended and nothing queued, the effect does nothing more. A
				// newly dequeued state is updated in the same frame.
				if (states.Count == 0) return;
				currentState = states.Dequeue ();
			}
			currentState.Update ();
		}

		protected override Matrix4 GetWorldMatrix ()
		{
			return Matrix4.Translation (modelOffset) * Matrix4.Scale (modelScale);
		}
	}

	public class WaitWithMotionState : SState
	{
		float frame;

		public WaitWithMotionState (SpecialEffect parent, float frame) : base(parent)
		{
			this.frame = frame;
		}

		public override void Update ()
		{
			base.Update ();
			// Ends once the owner's motion has reached the frame.
			if (owner.model.CurrentFrame >= frame) {
				StateEnd = true;
			}
		}
	}

	public class CreateCoinState : SState
	{
		JVector position;
		string coinType;

		public CreateCoinState (SpecialEffect parent, JVector position, string coinType) : base(parent)
		{
			this.position = position;
			this.coinType = coinType;
		}

		public override void Update ()
		{
			base.Update ();
			// The twinkle is placed at the new coin's body position, which the factory has just
			// set.
			BodySprite coin = BodySpriteFactory.Create (Type.GetType (coinType), position);
			PopupManager.ShowTwinkle (coin.body.position, new Vector2 (7.0f, 10f));
			StateEnd = true;
		}
	}

	public class DraculaEffect : SpecialEffect
	{
		public DraculaEffect(JVector position){
			modelOffset = new Vector3(0f,40f,65f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(run_2)x.mdx"), 0.5f );
		
			
		}
		
		/// <summary>
		/// Six coins drop: at frames 20, 27 and 34 on the z=30 row with x at 10, 0 and -10, and at
		/// frames 130, 136 and 142 on the z=15 row with x at -10, 0 and 10. All six types are drawn
		/// from pTable here in Start, not when each coin appears.
		/// </summary>
		public override void Start(){
			SetAnimationEnable (true);
			JVector fromLeft  = new JVector(0f, 30f, 30f);
			JVector fromLeft1 = new JVector(-10f, fromLeft.Y, fromLeft.Z);
			JVector fromLeft2 = new JVector( 10f, fromLeft.Y, fromLeft.Z);
			JVector fromRight = new JVector(0f, 30f, 15f);
			JVector fromRight1 = new JVector(-10f, fromRight.Y, fromRight.Z);
			JVector fromRight2 = new JVector( 10f, fromRight.Y, fromRight.Z);
			
			float[] table = new float[]{2,1};
			string[] keys = new string[]{"CoinI","CoinJ"};
			ProbabilityTable<string> pTable = new ProbabilityTable<string>(table, keys);
			states.Enqueue(new  WaitWithMotionState(this,20));
			states.Enqueue(new  CreateCoinState(this, fromLeft2, pTable.Next ()));

			states.Enqueue(new WaitWithMotionState(this, 27));
			states.Enqueue(new  CreateCoinState(this, fromLeft, pTable.Next ()));
			
			states.Enqueue(new WaitWithMotionState(this, 34));
			states.Enqueue(new  CreateCoinState(this, fromLeft1, pTable.Next ()));
			
			states.Enqueue(new WaitWithMotionState(this, 130));
			states.Enqueue(new  CreateCoinState(this, fromRight1, pTable.Next ()));
			
			states.Enqueue(new WaitWithMotionState(this, 136));
			states.Enqueue(new  CreateCoinState(this, fromRight, pTable.Next ()));
		
			
			states.Enqueue(new  WaitWithMotionState(this,142));
			states.Enqueue(new  CreateCoinState(this, fromRight2, pTable.Next() ));
			
			states.Enqueue(new WaitWithMotionState(this, model.Motions[0].FrameEnd-1));
			states.Enqueue(new DestroyState(this));
		
			BgmManager.Play("SpecialDracula", false);
			
			// Hold keeps the motion on its last frame instead of repeating, so the FrameEnd-1 wait
			// is reached and stays met before DestroyState runs.
			model.Motions[0].FrameRepeat = BasicMotionRepeatMode.Hold;
		}
		
		
	}
	
	public class FrankenEffect : SpecialEffect
	{
		public FrankenEffect(JVector position){
			modelOffset = new Vector3(0f,40f,50f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(jump_2)x.mdx"), 0.5f );
		}
		
		/// <summary>
		/// After frame 45 every stage coin gets one strong push and four CoinC or CoinD coins fall
		/// near (0, 20, 20). The camera then shakes for 100 updates, and the effect waits out its
		/// motion and is destroyed.
		/// </summary>
		public override void Start(){
			SetAnimationEnable (true);
			states.Enqueue(new WaitWithMotionState(this,45));
			states.Enqueue(new FlickCoinState(this, 10000.0f,5000f));
			states.Enqueue(new FallCoinState(this, 4, new JVector(0f, 20f, 20f), new string[]{"CoinC","CoinD"}, new float[]{1,1}));
			
			states.Enqueue(new ShakeCameraState(this, 0.07f));
			states.Enqueue(new WaitWithMotionState(this, model.Motions[0].FrameEnd-1));
			states.Enqueue(new DestroyState(this));
		
			BgmManager.Play("SpecialFranken", false);
			
			model.Motions[0].FrameRepeat = BasicMotionRepeatMode.Hold;
		}
	}
	
	public class KaibutukunEffect : SpecialEffect
	{
		public KaibutukunEffect(JVector position){
			modelOffset = new Vector3(0f,40f,50f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(kurukuru_3)x.mdx"), 0.5f );
		}
		
		/// <summary>
		/// At frame 40, six CoinI or CoinJ coins fall near (0, 30, 30). The effect then waits out
		/// its motion and destroys itself.
		/// </summary>
		public override void Start(){
			SetAnimationEnable (true);
			states.Enqueue(new WaitWithMotionState(this, 40));
			states.Enqueue(new FallCoinState(this, 6, new JVector(0f, 30f, 30f), new string[]{"CoinI", "CoinJ"}, new float[]{1,1}));
			states.Enqueue(new WaitWithMotionState(this, model.Motions[0].FrameEnd-1));
			states.Enqueue(new DestroyState(this));
		
			BgmManager.Play("SpecialKaibutsukun", false);
			
			model.Motions[0].FrameRepeat = BasicMotionRepeatMode.Hold;
		}
	}
}
