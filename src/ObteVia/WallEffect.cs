/*
 * WallEffect raises and lowers two Wall bodies. It moves its own modelOffset through queued
 * MoveStates and copies the Y onto both walls on each update. Each Wall pins its body to its
 * starting X and Z and an upright orientation on every update, so only Y changes. KingEffect is a
 * monster effect that upgrades stage coins and flashes the light.
 */
using Jitter.LinearMath;
using Jitter.Collision.Shapes;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;

namespace ObteVia
{
	public class WallEffect : SpecialEffect
	{
		Wall leftWall;
		Wall rightWall;
		float fromY = -10f;
		float middleY = 5f;
		float toY = 18.3f;

		public WallEffect (JVector position)
		{
			JVector bodyPos = new JVector( -19, fromY, 29.5f);
			leftWall = BodySpriteFactory.Create<Wall>(bodyPos);
			
			// Mirrors the left wall at x=-19 to x=19. The effect's own offset starts at the right
			// wall's position.
			bodyPos.X *= -1;
			rightWall = BodySpriteFactory.Create<Wall>(bodyPos);
			modelOffset = bodyPos.ToVector3();
			states.Enqueue(new IdleState(this));
		
		}
		public override void Update ()
		{
			base.Update ();
			leftWall.body.position.Y = modelOffset.Y;
			rightWall.body.position.Y = modelOffset.Y;
			
		}
		
		public override void Start ()
		{
			// IdleState never ends, so the first new state is dequeued directly, or else the queue
			// would never advance. The wall rises from -10 to 18.3 over 300 updates, about 0.094
			// per update. It then waits, sinks to 5 over 2000 updates, and returns to -10 over
			// 500.
			states.Clear();
			states.Enqueue(new ShakeCameraState(this, 0.7f));
			states.Enqueue(new MoveState(this, new Vector3(0f,toY,0f), 300));
			states.Enqueue(new ShakeCameraState(this, 0.7f));
			states.Enqueue(new WaitState(this, 60));
			states.Enqueue(new MoveState(this, new Vector3(0f,middleY,0f), 2000));
			states.Enqueue(new MoveState(this, new Vector3(0f,fromY,0f), 500));
			states.Enqueue(new IdleState(this));

			currentState = states.Dequeue();
		}
	}
	
	public class KingEffect : SpecialEffect
	{
		public KingEffect(JVector position){
			modelOffset = new Vector3(0f,40f,50f);
			InitModel (Language.name("/Application/assets/models/monsters/melletra_06(kirakira_5).mdx"), 0.5f );

		}
		
		public override void Start(){
			SetAnimationEnable (true);
			
			states.Enqueue(new WaitWithMotionState(this,80));
			states.Enqueue(new CoinUpgradeState(this));
			states.Enqueue(new FlashLightState(this));
			states.Enqueue(new WaitWithMotionState(this,model.Motions[0].FrameEnd-1));
			states.Enqueue(new WaitWithMotionState(this,90));
			states.Enqueue(new DestroyState(this));
		
			BgmManager.Play("SpecialKing", false);
			model.Motions[0].FrameRepeat = BasicMotionRepeatMode.Hold;
		}
	}
	
	public class Wall : BodySprite
	{
		JVector defaultPos;
		
		public Wall(JVector position): this(position, new JVector(6.5f, 20f, 20f)){
		}
		
		public Wall (JVector position, JVector size)
		{
			defaultPos = position;
			InitBody (new BoxShape(size), position);

			modelOffset = new Vector3(-19.2003f,40f,67.49954f);
			InitModel (Language.name("/Application/assets/models/haikei_05(move_wall).mdx"));
		}
		
		public override void Update ()
		{
			body.position = new JVector(defaultPos.X, body.Position.Y, defaultPos.Z);
			body.orientation = JMatrix.Identity;
			body.IsStatic = false;
		}
		
		public override void InitBody (Jitter.Collision.Shapes.Shape shape, JVector position)
		{
			base.InitBody (shape, position);
			body.IsActive = true;
			body.IsStatic = false;
			
			// Gravity is off, which leaves Y to WallEffect's updates.
			body.AffectedByGravity = false;
		}
	}
}
