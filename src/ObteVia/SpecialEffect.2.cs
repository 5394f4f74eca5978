using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;
using Jitter.LinearMath;


namespace ObteVia
{
	public class DraculaEffect : SpecialEffect
	{
		/// <summary>
		/// position is unused; the model is placed from a fixed offset.
		/// </summary>
		public DraculaEffect(JVector position){
			modelOffset = new Vector3(0f,40f,65f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(run_2)x.mdx"), 0.5f );
		
			
		}
		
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
			// Weights 2 to 1: about two thirds of the drops are CoinI and one third CoinJ.
			ProbabilityTable<string> pTable = new ProbabilityTable<string>(table, keys);
			// Each wait is a motion frame, so the coins are dropped at frames 20, 27, 34, 130, 136
			// and 142 of the animation.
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
			
			// Waits until just before the motion's last frame; Hold keeps the pose until
			// DestroyState ends the effect.
			states.Enqueue(new WaitWithMotionState(this, model.Motions[0].FrameEnd-1));
			states.Enqueue(new DestroyState(this));
		
			BgmManager.Play("SpecialDracula", false);
			
			model.Motions[0].FrameRepeat = BasicMotionRepeatMode.Hold;
		}
		
		
	}
	
	public class FrankenEffect : SpecialEffect
	{
		public FrankenEffect(JVector position){
			modelOffset = new Vector3(0f,40f,50f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(jump_2)x.mdx"), 0.5f );
		}
		
		public override void Start(){
			SetAnimationEnable (true);
			states.Enqueue(new WaitWithMotionState(this,45));
			// Flick first so the shaken coins are in motion as the new coins fall.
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
