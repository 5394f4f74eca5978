/*
 * Defines the moving pusher block and the static base it slides on. The pusher is a heavy Jitter
 * body without gravity. Every frame, Update pins it to its start X and Y and its fixed
 * orientation, then pushes it along Z with a force of constant size whose sign flips at the travel
 * limits.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.Model;

using Jitter;
using Jitter.LinearMath;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;

namespace ObteVia
{
    /// <summary>
    /// プッシャー
    ///  XZ平面で往復する
    /// </summary>
    public class Pusher : BodySprite
    {
        public bool Active = true;

        private float previousZ;
        private int direction;

        private JVector defaultPos;
        private JMatrix defaultOrientation;

        private float moveMin; //算出を移動
        private float moveMax = -9f;

        public Pusher(JVector position, JVector size)
        {
            InitBody(new BoxShape(size), position);
            body.affectedByGravity = false;
            // For the 30-deep pusher this is about -13. Both limits are Z offsets from defaultPos,
            // so reversal is asked for past about -13 and past -9.
            moveMin = -((BoxShape)body.Shape).Size.Z / 3 - 3.0f; // 手前の壁に当たらない最大の位置

            direction = 1; //一往復目

            defaultPos = position;
            defaultOrientation = body.Orientation;

            // モデル
            InitModel(Language.name("/Application/assets/models/haikei_04(bar).mdx"), 0.438f);
            modelOffset = new Vector3(0, 14.9f, 92);

            body.Mass = 10000;
            body.Material.Restitution = float.MinValue;

            // The pusher starts 20 units behind its resting point, at z = -20. That is below
            // moveMin, but direction starts at +1, so it first travels forward.
            body.position.Z -= 20;
        }
        

        public override void Update()
        {
            body.position = new JVector(defaultPos.X, defaultPos.Y, body.Position.Z);

            // 力と角速度をゼロ化して上書きする
            body.force = JVector.Zero;
            body.torque = JVector.Zero;

            float z = body.Position.Z - defaultPos.Z;
            float speed = direction * 14000;

            // プッシャー発進制御
            if (Active) {
                // When Active is false no force is added, though X, Y and orientation are still
                // held.
                body.AddForce(new JVector(0, 0, speed));
            }


            // 回転させない
            body.orientation = defaultOrientation;

            // Reversal only flips the force; the body keeps its velocity, so it coasts past a
            // limit before turning. With mass 10000, a force of 14000 gives an acceleration of
            // 1.4.
            if ((z > moveMax && direction > 0) || (z < moveMin && direction < 0)) {
                direction = -direction;
            }

            previousZ = z;
        }
    }


    /// <summary>
    /// プッシャーの台
    /// </summary>
    public class PusherBase : BodySprite
    {
        public PusherBase(JVector position)
        {
            // A static box 32 wide, 56 high and 75 deep; Game reads this size for the table width
            // and the wall layout.
            BoxShape shape = new BoxShape(new JVector(32f, 56f, 75f));

            InitBody(shape, position);
            modelOffset = new Vector3(0, 44f, 97f);

            // モデル
            InitModel(Language.name("/Application/assets/models/haikei_05(bg).mdx"), 0.438f);

            body.affectedByGravity = false;
            body.IsStatic = true;
        }

    }

}
