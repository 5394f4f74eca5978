/*
 * Pools BodySprite objects in one static list. Create reuses a sprite of exactly the requested
 * type whose isDead flag is set, or else builds a new one by reflection and registers it. In both
 * cases it can also put the sprite on the game stage.
 */
using System;
using System.Collections.Generic;

using Jitter.LinearMath;

public class BodySpriteFactory{
	
	public static List<BodySprite> sprites = new List<BodySprite>();
	
	public BodySpriteFactory()
	{
	}
	
	public static BodySprite Add(BodySprite sprite)
	{
		if(!sprites.Contains(sprite) ){
			sprites.Add(sprite);
		}
		return sprite;
	}
	
	private static BodySprite GetDeadSprite(Type T){
		foreach(BodySprite sprite in sprites){
			// GetType equality means a dead subclass instance never stands in for its base type.
			if(sprite.isDead && sprite.GetType() == T){
				return sprite;
			}
		}
		return null;
	}
	
	public static T Create<T>(JVector position, bool addStage = true) where T:BodySprite{
		return (T)Create(typeof(T), position, addStage);
	}

	public static BodySprite Create(Type T, JVector position, bool addStage = true)
	{
		BodySprite sprite = GetDeadSprite(T);
		if(sprite == null ){
			// The type needs a public constructor that takes a single JVector.
			sprite = (BodySprite)System.Activator.CreateInstance(T, position);
			Add(sprite);
		}else
		{
			sprite.isDead = false;
			sprite.InitBody(null, position);
		}
		
		if(addStage){
			if(!App.game.stage.Contains(sprite)){
				App.game.stage.Add(sprite);
			}
		}
		

		return sprite;
	}
	
}
