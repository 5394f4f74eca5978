/*
 * Owns a Jitter physics world and the list of sprites whose bodies live in it. Update steps the
 * world, then updates each sprite, then removes the sprites flagged dead. Add and Remove attach or
 * detach a sprite's body together with the sprite, which keeps the list and the world paired.
 * Render draws the sprites with the shared shader program, and RenderBody draws the raw bodies as
 * colored boxes and cylinders.
 */
using System;
using System.Collections.Generic;
using Jitter;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;
using Jitter.LinearMath;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace ObteVia
{
	public class Stage
	{
		public GameShaderProgram gameShaderProgram;
		public SimplePolygonRender polygonRender;

		private World world;
		private GraphicsContext graphics;

		public List<BodySprite> sprites = new List<BodySprite>();

		public Stage(GraphicsContext graphics)
		{
			this.graphics = graphics;

			world = new World(new CollisionSystemPersistentSAP());
			world.Gravity = new JVector(0f, -8, 0f);
			world.Clear();
			polygonRender = new SimplePolygonRender(true);
			bool isSingle = Environment.ProcessorCount == 1;
			gameShaderProgram = new GameShaderProgram(graphics, isSingle);
		}

		public void Render()
		{
			if (gameShaderProgram == null) return;

			gameShaderProgram.SetDrawMode(graphics);


			//		Render Sprite
			foreach (var sprite in sprites)
			{
				sprite.Render(graphics, gameShaderProgram);
			}
		}

		void RenderBody()
		{
			Matrix4 matrix = Matrix4.Identity;
			float alpha = 1f;
			foreach (var body in world.RigidBodies)
			{
				Sce.PlayStation.Core.Vector4 color = new Sce.PlayStation.Core.Vector4(1, 0, 0, alpha);
				// Later checks override earlier ones: bodies are red by default, yellow when
				// active and blue when static.
				if (body.IsActive) color = new Sce.PlayStation.Core.Vector4(1, 1, 0, alpha);
				if (body.isStatic) color = new Sce.PlayStation.Core.Vector4(0, 0, 1, alpha);

				if (body.Shape is BoxShape)
				{
					var shape = body.Shape as BoxShape;
					polygonRender.RenderBox(graphics, shape.Size.X, shape.Size.Y, shape.Size.Z,
						body.Position.ToVector3(), matrix, color, body.Orientation.ToMatrix4());
				}
				else if (body.Shape is CylinderShape)
				{
					var shape = body.Shape as CylinderShape;
					polygonRender.RenderCylinder(graphics, 14, shape.Radius, shape.Height, body.Position.ToVector3(),
						matrix, color, body.Orientation.ToMatrix4());
				}
			}
		}

		public void Update()
		{
			// The time step is twice the frame time, capped at 0.07 s. At 60 fps it is about 0.033
			// s; at 20 fps the 0.1 s result is clamped to 0.07.
			world.Step(Math.Min(1f / App.currentFps * 2f, 0.07f), false);
			UpdateSprites();
			RemoveDeadBodies();
		}

		void UpdateSprites()
		{
			// The loop runs from the end, so a sprite that leaves the list during its own update
			// does not make the loop skip another sprite.
			for (int i = sprites.Count - 1; i >= 0; i--)
			{
				sprites[i].Update();
			}
		}

		public List<Coin> GetCoins()
		{
			List<Coin> result = new List<Coin>();
			foreach (var sprite in sprites)
			{
				if (sprite is Coin && !sprite.isDead)
				{
					result.Add((Coin)sprite);
				}
			}
			return result;
		}

		public RigidBody AddBox(JVector position, JVector velocity, JVector size)
		{
			BoxShape boxShape = new BoxShape(size);
			RigidBody body = new RigidBody(boxShape);
			world.AddBody(body);
			body.Position = position;
			body.LinearVelocity = velocity;
			// Boxes are static, asleep and unaffected by gravity. They go straight into the world
			// and are not wrapped in a sprite.
			body.IsActive = false;
			body.IsStatic = true;
			body.AffectedByGravity = false;
			return body;
		}

		void RemoveDeadBodies()
		{
			// Remove deletes from the list, so walking backwards keeps the unvisited indices
			// valid.
			for (int i = sprites.Count - 1; i >= 0; i--)
			{
				if (sprites[i].isDead) Remove(sprites[i]);
			}
		}

		public void Replace(BodySprite target, BodySprite result)
		{
			// The replacement takes the old body's position and orientation before the swap, so it
			// appears in the same place.
			result.body.position = target.body.Position;
			result.body.orientation = target.body.Orientation;

			Remove(target);
			Add(result);
		}

		public void Add(BodySprite sprite)
		{
			// Adding the same sprite twice is ignored. OnShown runs once per real insertion, and a
			// body already in the world is not added again.
			if (sprites.Contains(sprite)) return;

			sprites.Add(sprite);
			sprite.OnShown();
			if (sprite.body != null && !world.RigidBodies.Contains(sprite.body))
				world.AddBody(sprite.body);
		}

		public void Remove(BodySprite sprite)
		{
			if (!sprites.Contains(sprite)) return;
			// isDead is already true when OnHidden runs. Removing a sprite that is not in the list
			// does nothing.
			sprite.isDead = true;
			sprite.OnHidden();
			sprites.Remove(sprite);
			if (sprite.body != null)
				world.RemoveBody(sprite.body);
		}

		public bool Contains(BodySprite sprite)
		{
			return sprites.Contains(sprite);
		}

		public void Dispose()
		{
			world.Clear();
			polygonRender.Dispose();
		}
	}
}
