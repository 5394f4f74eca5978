// Small replacement for the physics library Jitter 1 (namespaces Jitter.*), which no registry
// serves. It keeps Jitter 1's shapes of the members the game calls (public fields beside the
// properties, vector x matrix orientations) and hands the simulation to the Jitter2 package:
// World.Step copies what the game changed since the last step into each Jitter2 body, steps
// Jitter2, copies the result back and clears force and torque, as Jitter 1 did after a step.
using System.Collections;
using System.Collections.Generic;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;
using Jitter.LinearMath;
using J2Vector = Jitter2.LinearMath.JVector;
using J2Matrix = Jitter2.LinearMath.JMatrix;
using J2Quaternion = Jitter2.LinearMath.JQuaternion;

namespace Jitter.LinearMath
{
	public struct JVector
	{
		public float X, Y, Z;
		public static readonly JVector Zero = new JVector(0, 0, 0);

		public JVector(float x, float y, float z) { X = x; Y = y; Z = z; }

		internal J2Vector ToJitter2() { return new J2Vector(X, Y, Z); }
		internal static JVector From(J2Vector v) { return new JVector(v.X, v.Y, v.Z); }
		internal bool SameAs(JVector v) { return X == v.X && Y == v.Y && Z == v.Z; }
	}

	/// <summary>Jitter 1 turns a row vector by v * M; Jitter2 turns a column vector by M * v.</summary>
	public struct JMatrix
	{
		public float M11, M12, M13, M21, M22, M23, M31, M32, M33;
		public static readonly JMatrix Identity = new JMatrix { M11 = 1, M22 = 1, M33 = 1 };

		internal J2Quaternion ToJitter2()
		{
			var m = new J2Matrix(M11, M21, M31, M12, M22, M32, M13, M23, M33);
			return J2Quaternion.CreateFromMatrix(m);
		}

		internal static JMatrix From(J2Quaternion q)
		{
			J2Matrix m = J2Matrix.CreateFromQuaternion(q);
			return new JMatrix {
				M11 = m.M11, M12 = m.M21, M13 = m.M31,
				M21 = m.M12, M22 = m.M22, M23 = m.M32,
				M31 = m.M13, M32 = m.M23, M33 = m.M33
			};
		}

		internal bool SameAs(JMatrix m)
		{
			return M11 == m.M11 && M12 == m.M12 && M13 == m.M13 && M21 == m.M21 && M22 == m.M22
				&& M23 == m.M23 && M31 == m.M31 && M32 == m.M32 && M33 == m.M33;
		}
	}
}

namespace Jitter.Collision
{
	public abstract class CollisionSystem { }
	public class CollisionSystemPersistentSAP : CollisionSystem { }
}

namespace Jitter.Collision.Shapes
{
	public abstract class Shape
	{
		/// <summary>A new Jitter2 shape each time: a Jitter2 shape belongs to one body.</summary>
		internal abstract Jitter2.Collision.Shapes.RigidBodyShape CreateJitter2();
	}

	/// <summary>Size is the full size of the box.</summary>
	public class BoxShape : Shape
	{
		public BoxShape(JVector size) { Size = size; }
		public JVector Size { get; private set; }
		internal override Jitter2.Collision.Shapes.RigidBodyShape CreateJitter2() { return new Jitter2.Collision.Shapes.BoxShape(Size.ToJitter2()); }
	}

	public class CylinderShape : Shape
	{
		public CylinderShape(float height, float radius) { Height = height; Radius = radius; }
		public float Height { get; private set; }
		public float Radius { get; private set; }
		internal override Jitter2.Collision.Shapes.RigidBodyShape CreateJitter2() { return new Jitter2.Collision.Shapes.CylinderShape(Height, Radius); }
	}
}

namespace Jitter.Dynamics
{
	public class Material
	{
		/// <summary>Below 0 means no bounce (Jitter2 takes 0 to 1).</summary>
		public float Restitution { get; set; }
	}

	public class RigidBody
	{
		public JVector position;
		public JMatrix orientation = JMatrix.Identity;
		public JVector force;
		public JVector torque;
		public JVector angularVelocity;
		public bool isStatic;
		public bool affectedByGravity = true;
		JVector linearVelocity;
		bool isActive = true;
		float mass;
		readonly Material material = new Material();
		readonly Shape shape;

		/// <summary>The Jitter2 body while this body is in a world, and what was last copied to or from it.</summary>
		internal Jitter2.Dynamics.RigidBody body;
		JVector syncedPosition, syncedLinearVelocity, syncedAngularVelocity;
		JMatrix syncedOrientation;
		bool syncedStatic, syncedGravity, syncedActive;
		float syncedMass, syncedRestitution;

		public RigidBody(Shape shape) { this.shape = shape; }

		public Shape Shape { get { return shape; } }
		public Material Material { get { return material; } }
		public JVector Position { get { return position; } set { position = value; } }
		public JMatrix Orientation { get { return orientation; } set { orientation = value; } }
		public JVector LinearVelocity { get { return linearVelocity; } set { linearVelocity = value; } }
		public JVector AngularVelocity { get { return angularVelocity; } set { angularVelocity = value; } }
		public bool IsStatic { get { return isStatic; } set { isStatic = value; } }
		public bool IsActive { get { return isActive; } set { isActive = value; } }
		public bool AffectedByGravity { get { return affectedByGravity; } set { affectedByGravity = value; } }
		public float Mass { get { return mass; } set { mass = value; } }

		public void AddForce(JVector f) { force.X += f.X; force.Y += f.Y; force.Z += f.Z; }
		public void AddTorque(JVector t) { torque.X += t.X; torque.Y += t.Y; torque.Z += t.Z; }

		internal void Attach(Jitter2.World world)
		{
			body = world.CreateRigidBody();
			body.AddShape(shape.CreateJitter2());
			PushChanges(true);
		}

		/// <summary>Writes into Jitter2 only what the game changed since the last copy.</summary>
		internal void PushChanges(bool all)
		{
			if (all || isStatic != syncedStatic) {
				body.MotionType = isStatic ? Jitter2.Dynamics.MotionType.Static : Jitter2.Dynamics.MotionType.Dynamic;
				syncedStatic = isStatic;
			}
			if (mass > 0 && (all || mass != syncedMass)) { body.SetMassInertia(mass); syncedMass = mass; }
			if (all || material.Restitution != syncedRestitution) {
				body.Restitution = System.Math.Min(1f, System.Math.Max(0f, material.Restitution));
				syncedRestitution = material.Restitution;
			}
			if (all || affectedByGravity != syncedGravity) { body.AffectedByGravity = affectedByGravity; syncedGravity = affectedByGravity; }
			if (all || !position.SameAs(syncedPosition)) { body.Position = position.ToJitter2(); syncedPosition = position; }
			if (all || !orientation.SameAs(syncedOrientation)) { body.Orientation = orientation.ToJitter2(); syncedOrientation = orientation; }
			if (isStatic) return;
			if (all || !linearVelocity.SameAs(syncedLinearVelocity)) { body.Velocity = linearVelocity.ToJitter2(); syncedLinearVelocity = linearVelocity; }
			if (all || !angularVelocity.SameAs(syncedAngularVelocity)) { body.AngularVelocity = angularVelocity.ToJitter2(); syncedAngularVelocity = angularVelocity; }
			if (all || isActive != syncedActive) { body.SetActivationState(isActive); syncedActive = isActive; }
			if (!force.SameAs(JVector.Zero)) body.Force = force.ToJitter2();
			if (!torque.SameAs(JVector.Zero)) body.Torque = torque.ToJitter2();
		}

		internal void PullState()
		{
			force = JVector.Zero;
			torque = JVector.Zero;
			if (isStatic) return;
			position = syncedPosition = JVector.From(body.Position);
			orientation = syncedOrientation = JMatrix.From(body.Orientation);
			linearVelocity = syncedLinearVelocity = JVector.From(body.Velocity);
			angularVelocity = syncedAngularVelocity = JVector.From(body.AngularVelocity);
			isActive = syncedActive = body.IsActive;
		}
	}
}

namespace Jitter
{
	public class ReadOnlyHashset<T> : IEnumerable<T>
	{
		internal readonly HashSet<T> items = new HashSet<T>();
		public bool Contains(T item) { return items.Contains(item); }
		public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}

	public class World
	{
		readonly Jitter2.World world = new Jitter2.World();
		readonly ReadOnlyHashset<RigidBody> rigidBodies = new ReadOnlyHashset<RigidBody>();

		public World(CollisionSystem collision) { }

		public JVector Gravity { set { world.Gravity = value.ToJitter2(); } }
		public ReadOnlyHashset<RigidBody> RigidBodies { get { return rigidBodies; } }

		public void AddBody(RigidBody body)
		{
			if (!rigidBodies.items.Add(body)) return;
			body.Attach(world);
		}

		/// <summary>The body keeps the state read after the last step; Jitter2 refuses a second removal.</summary>
		public bool RemoveBody(RigidBody body)
		{
			if (!rigidBodies.items.Remove(body)) return false;
			world.Remove(body.body);
			body.body = null;
			return true;
		}

		public void Clear()
		{
			foreach (RigidBody body in new List<RigidBody>(rigidBodies.items)) RemoveBody(body);
		}

		public void Step(float timestep, bool multithread)
		{
			foreach (RigidBody body in rigidBodies.items) body.PushChanges(false);
			world.Step(timestep, multithread);
			foreach (RigidBody body in rigidBodies.items) body.PullState();
		}
	}
}

// Imported by the game but unused: the namespace only needs to exist.
namespace Jitter.Forces { internal static class UnusedForces { } }
