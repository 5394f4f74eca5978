using System;
using System.Collections.Generic;
using Jitter.LinearMath;

namespace ObteVia
{
	/// <summary>
	/// 演出の順番待ち: queued effects play one at a time, each through the stage so that it is
	/// updated and drawn, and a dead one is reused.
	/// </summary>
	public class SpecialEffectManager
	{
		static Random random = new Random();
		static Type[] randomEffects = new Type[]{
			typeof(DraculaEffect),
			typeof(FrankenEffect),
			typeof(KaibutukunEffect),
			typeof(KingEffect),
		};

		Queue<Type> queue = new Queue<Type>();

		// 再生中の演出
		public SpecialEffect current;

		public void Enqueue<T>() where T : SpecialEffect
		{
			queue.Enqueue(typeof(T));
		}

		public void EnqueueRandom()
		{
			queue.Enqueue(randomEffects[random.Next(randomEffects.Length)]);
		}

		public bool IsActing()
		{
			return current != null;
		}

		public void Update()
		{
			// DestroyState marks the effect dead when it has finished.
			if (current != null && current.isDead) {
				current = null;
			}
			if (current == null && queue.Count > 0) {
				current = (SpecialEffect)BodySpriteFactory.Create(queue.Dequeue(), JVector.Zero, true);
				current.Start();
			}
		}
	}
}
