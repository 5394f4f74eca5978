/*
 * Static players for music and sound effects. BgmManager keeps at most one BGM player and replaces
 * and disposes it on each keyed Play. SoundManager keeps three player slots with a parallel array
 * of keys: it reuses the slot that already holds a key, or else evicts a stopped or least advanced
 * player. Both skip keyed Play calls while their enable flag is false, and both load audio through
 * the App factories, which cache by key.
 */
using System;

using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.Core;


using Jitter.LinearMath;

namespace ObteVia
{
	public class BgmManager
	{
		static public bool enable = true;
		static BgmPlayer player = null;

		public BgmManager ()
		{
		}
		
		static public void SetEnable(bool enable){
			BgmManager.enable = enable;
			if(enable){
				Play();
			}else
			{
				Stop();
			}
		}
		
		/// <summary>
		/// Resumes the existing player. With none, for example after Stop has nulled it, it starts
		/// the BasicA track.
		/// </summary>
		static public void Play(){
			if(player!=null){
				player.Play();
			}else
			{
				Play ("BasicA");
			}
		}
		
		static public void Play(string key, bool loop = true, float volume = 1f){
			if(!enable){return;}
			Bgm bgm = App.bgmFactory.Get (key);
			if(bgm!= null){
				Console.WriteLine ("play bgm:"+key +" loop:" + loop);
				// The previous player is stopped and disposed before the new one takes its place,
				// so the old track ends before the new one plays.
				Stop ();
				player = bgm.CreatePlayer();
				player.Loop = loop;
				player.Volume = volume;
				Play ();
			}
		}
		static public void Stop(){
			if(player == null ){
				return;
			}
			if(player.Status == BgmStatus.Playing){
				player.Stop ();
			}
			player.Stop ();
			player.Dispose ();
			player = null;
		}
	}
	
	public class SoundManager
	{
		static public bool enable = true;
		static SoundPlayer[] players = new SoundPlayer[3];
		static string[] keys = new string[3];
		
		public SoundManager ()
		{
			
		}
		
		static public void SetEnable(bool enable){
			SoundManager.enable = enable;
		}
		
		static public void Play(int number){
			if(players[number] != null ){
				players[number].Time = 0;
				players[number].Play();
			}
		}
		
		static public SoundPlayer getPlayer(string key){
			for(int i=0;i<keys.Length;i++){
				if(keys[i] == key){
					return players[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// Prefers the first empty or stopped slot. If all three are busy, it takes the one with
		/// the smallest playback Time. Example: Times 0.5, 1.2 and 0.1 choose slot 2.
		/// </summary>
		static int getAvailableIndex(){
			double minTime = double.MaxValue;
			int choice = int.MaxValue;
			
			for(int i=0;i< keys.Length; i++){
				
				if(players[i] == null){
					return i;
				}
				
				if(players[i].Status == SoundStatus.Stopped ){
					return i;
				}else if(minTime > players[i].Time)
				{
					minTime = players[i].Time;
					choice = i;
				}
			}

			return choice;
		}
		
		static void SetPlayer(SoundPlayer player, string key){
			int choice = getAvailableIndex ();
			
			SoundPlayer previous = players[choice];
			if(previous != null){
				if(previous.Status == SoundStatus.Playing){
					previous.Stop();
				}
				previous.Dispose ();
			}
			players[choice] = player;
			keys[choice] = key;
		}
		
		static public void Play(string key, bool loop = false, float volume = 1f, float pan = 0){
			if(!enable){return;}
			SoundPlayer player = getPlayer (key);
			// A key already in a slot is rewound and replayed, and its loop, volume and pan keep
			// the values from when its player was created.
			if(player != null){
				player.Time = 0;
				player.Play ();
				return;
			}
			
			Sound sound = App.soundFactory.Get (key);
			if(sound != null ){
				player = sound.CreatePlayer();
				player.Volume = volume;
				player.Loop = loop;
				player.Pan = pan;
				player.Play();

				SetPlayer(player, key);
			}
		}
	}
	
	
}
