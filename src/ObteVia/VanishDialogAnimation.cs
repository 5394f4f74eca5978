/*
 * Shrinks an ImagePanel while moving it toward a target position over animationFrame updates.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Imaging;

namespace ObteVia
{
	public class VanishDialogAnimation : AnimationState
	{
		Vector3 destinationPos;
		Vector3 movingDelta;
		Vector2 spreadDelta;

		public VanishDialogAnimation (ImagePanel owner, Vector3 destinationPos,  int animationFrame) : base(owner, animationFrame)
		{
			this.destinationPos = destinationPos;
		}
		public override void StateStart ()
		{
			// The per-update steps are fixed at the start. Example: width 200 over 20 frames
			// shrinks by 10 each update and reaches zero as the panel arrives at destinationPos.
			movingDelta= (destinationPos - owner.Position) / animationFrame;
			spreadDelta = new Vector2(owner.width/animationFrame, owner.height/animationFrame);
		}
		 
		public override void Update ()
		{
			base.Update ();
			owner.Position += movingDelta;
			owner.SetSize(new Vector2(owner.width - spreadDelta.X, owner.height - spreadDelta.Y));
		}
	}
}
