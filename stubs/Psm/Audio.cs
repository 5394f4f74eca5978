// Stand-in for the SDK's audio (Sce.PlayStation.Core.Audio): no sound. Players keep their status,
// time, volume, loop and pan, and each Play prints one line "[audio] play <path>".
using System;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing }
	public enum BgmStatus { Stopped, Playing }

	public class Sound : IDisposable
	{
		readonly string path;
		public Sound(string path) { this.path = AppFile.Check(path); }
		public SoundPlayer CreatePlayer() { return new SoundPlayer(path); }
		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		readonly string path;
		internal SoundPlayer(string path) { this.path = path; }
		public SoundStatus Status { get; private set; }
		public double Time { get; set; }
		public float Volume { get; set; }
		public float Pan { get; set; }
		public bool Loop { get; set; }
		/// <summary>
		/// This stub only prints the path and makes no sound, unlike the SDK's player, which plays
		/// the file; Status stays Playing until Stop and Time does not advance.
		/// </summary>
		public void Play() { Status = SoundStatus.Playing; Console.WriteLine("[audio] play " + path); }
		public void Stop() { Status = SoundStatus.Stopped; }
		public void Dispose() { }
	}

	public class Bgm : IDisposable
	{
		readonly string path;
		public Bgm(string path) { this.path = AppFile.Check(path); }
		public BgmPlayer CreatePlayer() { return new BgmPlayer(path); }
		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		readonly string path;
		internal BgmPlayer(string path) { this.path = path; }
		public BgmStatus Status { get; private set; }
		public float Volume { get; set; }
		public bool Loop { get; set; }
		public void Play() { Status = BgmStatus.Playing; Console.WriteLine("[audio] play " + path); }
		public void Stop() { Status = BgmStatus.Stopped; }
		public void Dispose() { }
	}
}
