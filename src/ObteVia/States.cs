/*
 * The base state type and general states run by SpecialEffect and SlotDrum. SState calls OnStart
 * on its first Update, so subclasses call base.Update before their own work. The queue owner moves
 * on once StateEnd is set. All states share one static Random.
 */
using System;

using System.Collections.Generic;
using Jitter.LinearMath;

using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;


namespace ObteVia
{
	public class SState
	{
		bool starting = true;
		public bool StateEnd = false;
		public BodySprite owner;
		protected static Random random = new Random();
		
		public SState(BodySprite owner)
		{
			this.owner = owner;
		}
		public virtual void OnStart(){}
		
		public virtual void Update(){
			if(starting){
				OnStart ();
				starting = false;
			}
		}
	}
	
	public class DestroyState : SState
	{
		
		
		public DestroyState (SpecialEffect parent) :base(parent)
		{
		}
		public override void Update ()
		{
			base.Update ();
			// Acts only while the owner is alive. It marks the owner dead, which lets
			// BodySpriteFactory reuse it, and returns the BGM to BasicA.
			if(!owner.isDead)
			{
				BgmManager.Play ("BasicA");
				owner.isDead = true;
				StateEnd = true;
			}
		}
	}
	
	public class FallState:SState
	{
		float speed=0;
		float accel=-0.05f;
		
		
		public FallState (SpecialEffect parent):base(parent)
		{
		}
		public override void Update ()
		{
			base.Update ();
			speed+=accel;
		}
	}
	public class FlickCoinState : SState
	{
		
		float powerY;
		float powerZ;
		
		public FlickCoinState (SpecialEffect parent, float powerY, float powerZ):base(parent)
		{
			this.powerY = powerY;
			this.powerZ = powerZ;
		}
		
		public override void Update ()
		{
			base.Update ();
			List<Coin> coins = App.game.stage.GetCoins();
			foreach(Coin coin in coins){
				coin.body.AddForce(new JVector(0f,powerY,powerZ));
				// Each coin gets the same push plus a random torque of up to 10000 about the x and
				// z axes.
				coin.body.AddTorque (new JVector(10000*(float)random.NextDouble(),0f,10000*(float)random.NextDouble() ));
			}
			
			StateEnd = true;
		}
	}
	public class ShakeCameraState : SState
	{
		float power;
		int n=1;
		
		public ShakeCameraState (SpecialEffect parent, float power = 0.05f):base(parent)
		{
			this.power = power;
		}

		public override void Update ()
		{
			base.Update ();
			
			// The same damped sine as the light flash, used as the camera centre's Y. With power
			// 0.7, n=1 gives about 0.68. The state ends after 100 updates.
			float f = 1/(n*power)*(float)Math.Sin (n * 0.5f);
			App.game.stage.gameShaderProgram.camera.cameraCenter = new Vector3(0, f, -20);
			
			App.game.stage.gameShaderProgram.UpdateCamera();
			if( (n=n+1) > 100 )
			{
				StateEnd = true;
			}
		}
	}
	
	public class WaitState : SState
	{
		int count=0;
		int wait=0;
		
		
		public WaitState (SpecialEffect parent, int n): base(parent)
		{
			wait = n;
		}
		
		public override void Update ()
		{
			base.Update ();
			// Ends on update wait+1, so WaitState(60) finishes on the 61st update.
			if( (count = count+1) > wait ){
				
				StateEnd = true;
			}
		}
	}
	public class IdleState : SState
	{
		public IdleState(BodySprite parent) : base(parent){}
		
		/// <summary>
		/// Never sets StateEnd, so a SpecialEffect stays on it until something replaces
		/// currentState.
		/// </summary>
		public override void Update ()
		{
			base.Update ();
		}
		
	}
	
}
