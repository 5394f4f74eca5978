/*
 * A generic string-keyed cache with four subclasses for BGM, textures, sounds and models. Get
 * returns the cached object, or builds it by passing the key as a file path to the subclass's
 * Create and stores the result. Add can preload under a key that differs from the path. Each
 * subclass's Remove disposes the object before dropping it from the dictionary, and Dispose runs
 * Remove for every key.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;
using Jitter.LinearMath;

namespace ObteVia
{
	public class CachedFactory<T>{
		protected Dictionary<string,T> cache = new Dictionary<string, T>();
		
		public void Dispose(){
			// Iterates a copy of the keys because Remove changes the dictionary, and enumerating
			// cache.Keys directly while it changes would fail.
			foreach(string key in new List<string>(cache.Keys)){
				Remove(key);
			}
			cache.Clear();
		}
		
		public virtual void Remove(string key){
			cache.Remove(key);
		}
		
		public List<T> GetAll(){
			return new List<T>(cache.Values);
		}
		
		public void Add(string key){
			Add (key, key);
		}
		public void Add(string key, string path){
			// An existing key is kept as it is, not reloaded from the new path.
			if( !HasCache(key) ){
				T data = Create(path);
				SaveCache(key, data);
			}

		}
		
		/// <summary>
		/// The base Create returns default(T), so on this base class a miss for a reference type
		/// always throws. Only subclasses that override Create can fill the cache here.
		/// </summary>
		public T Get(string key){
			T data = LoadCache(key);
			if(data == null ){
				data = Create(key);
				if(data == null ){
					throw new ApplicationException("cache miss: "+key+"の生成に失敗しました");
				}
				SaveCache(key, data);
			}
			return data;
		}
		
		public virtual T Create(string key){
			return default(T);
		}

		protected void SaveCache(string key, T data){
			cache[key] = data;

			Console.WriteLine ("cache:" + key);
		}
		
		protected T LoadCache(string key){
			if(HasCache(key) ){
				return cache[key];
			}
			return default(T);
		}
		
		public bool HasCache(string key){
			return cache.ContainsKey(key);
		}

	}
	
	public class BgmFactory : CachedFactory<Bgm>
	{
		public override Bgm Create(string key){
			return new Bgm(key);
		}
		public override void Remove (string key)
		{
			Bgm bgm = Get (key);
			if(bgm != null) bgm.Dispose();
			base.Remove (key);
		}
	}
	public class TextureFactory:CachedFactory<Texture2D>
	{
		public override Texture2D Create(string key){
			// The false argument asks for no mipmaps.
			return new Texture2D(key,false);
		}

		public override void Remove (string key)
		{
			Texture2D texture = Get (key);
			texture.Dispose ();
			base.Remove (key);
		}
	}
	
	public class SoundFactory : CachedFactory<Sound>
	{
		public override Sound Create(string key){
			return new Sound(key);
		}
		public override void Remove (string key)
		{
			Sound sound = Get (key);
			if(sound != null) sound.Dispose();
			base.Remove (key);
		}
	}
	public class ModelFactory : CachedFactory<BasicModel>
	{
		public override BasicModel Create(string key){
			return new BasicModel(key, 0);
		}
		public override void Remove (string key)
		{
			BasicModel model = Get (key);
			if(model != null) model.Dispose();
			base.Remove (key);
		}
	}
}
