/*
 * These states drive a SlotDrum's speed. StartingState accelerates until speed passes 2 and hands
 * over to RollingState. RollingState decelerates to a floor of 0.5 and switches to StoppingState
 * once the panel at index center has the stop tag and no special effect is running.
 */
namespace ObteVia.SlotDrumState{
	public class RollingState : SState
	{
		SlotDrum slotDrum;
		float lowSpeed = 0.5f;
		
		public RollingState (BodySprite parent) : base(parent)
		{
			slotDrum = (SlotDrum)owner;
		}
		
		public static int center = 3;
		
		public override void Update ()
		{
			base.Update ();
			// Speed holds at the floor until the stop condition is met, so the drum keeps turning
			// slowly while a special effect acts.
			slotDrum.speed-=slotDrum.accel;
			if(slotDrum.speed <= lowSpeed)
			{
				slotDrum.speed = lowSpeed;
				
				if( slotDrum.panels[center].tag == slotDrum.stopNum
					&& !App.game.specialEffectManager.IsActing() )
				{
					slotDrum.state = new StoppingState (slotDrum);
				}
			}
		}
	}
	public class StartingState : SState
	{
		
		float maxSpeed =2f;
		public StartingState (BodySprite parent) : base(parent)
		{
		}
		
		public override void Update ()
		{
			base.Update ();
			SlotDrum sd = (SlotDrum)owner;
			sd.speed += sd.accel;
			if(sd.speed > maxSpeed)
			{
				sd.state = new RollingState(sd);
			}
		}
	}

}
