/*
 * Guesses the running platform by letting three checks vote. The user name, the machine name and
 * the process command line each map to one DeviceType, and Discrimination returns the type with
 * the most votes. Each check reads System.Environment afresh, so no result is stored.
 * PrintEnvironments only writes many Environment values to the console and takes no part in the
 * vote.
 */
using System;
using System.Text.RegularExpressions;
using Sce.PlayStation.Core;

namespace DeviceDiscrimination
{
	/// <summary>
	/// 起動しているデバイスを特定します。
	/// </summary>
	public class WhatDevice
	{
		/// <summary>
		/// デバイスの種類を判別する列挙値
		/// </summary>
		public enum DeviceType
		{
			PC      = 0x00000001,
			Android = 0x00000002,
			Vita    = 0x00000004,
			Unknown = 0x00000008
		}
		
		public WhatDevice()
		{
			
		}
		/// <summary>
		/// Counts how many of the three answers name each DeviceType and picks the largest count.
		/// Only a strictly greater count replaces the leader, so on a tie the entry the dictionary
		/// enumerates first wins. Example: user name PSP2_MONO_USER gives Vita, an unmatched
		/// machine name gives PC and a command line containing pss0:/ gives Vita, so Vita wins 2 to
		/// 1.
		/// </summary>
		public DeviceType Discrimination()
		{
			DeviceType[] answers = new DeviceType[]{
				this.EvaluateUserName(),
				this.EvaluateMachineName(),
				this.EvaluateCommandLine()
			};
			System.Collections.Generic.Dictionary<DeviceType, int> votes = new System.Collections.Generic.Dictionary<DeviceType, int>();
			
			foreach(DeviceType t in answers){
				if(!votes.ContainsKey(t)){
					votes.Add (t, 1);
				}else{
					votes[t] = votes[t]+1;
				}
			}
			
			// Unknown is only a starting value. With three answers some type always has at least
			// one vote, so Unknown is returned only when it leads the count itself.
			DeviceType deviceType = DeviceType.Unknown;
			int count = 0;
			
			foreach(System.Collections.Generic.KeyValuePair<DeviceType, int> pair in votes){
				if(count < pair.Value){
					count = pair.Value;
					deviceType = pair.Key;
				}
			}

			return deviceType;
		}
		
		private void PrintEnvironments()
		{
            // 環境情報の取得
            Console.WriteLine("get environmnet");
            string commandLine = System.Environment.CommandLine;
            Console.WriteLine("commandLine = " + commandLine);
            
            string currentDirectory = System.Environment.CurrentDirectory;
            Console.WriteLine("currentDirectory = " + currentDirectory);
            
            int exitCode = System.Environment.ExitCode;
            Console.WriteLine("exitCode = " + exitCode);
            
            bool hasShutdownStarted = System.Environment.HasShutdownStarted;
            Console.WriteLine("hasShutdownStarted = " + hasShutdownStarted);
            
            string machineName = System.Environment.MachineName;
            Console.WriteLine("machineName = " + machineName);
            
            string newLine = System.Environment.NewLine;
            Console.WriteLine("newLine = " + newLine);
            
            System.OperatingSystem osVersion = System.Environment.OSVersion;
            Console.WriteLine("osVersion = " + osVersion);
            
            string stackTrace = System.Environment.StackTrace;
            Console.WriteLine("stackTrace = " + stackTrace);
            
            int tickCount = System.Environment.TickCount;
            Console.WriteLine("tickCount = " + tickCount);
            
            string userDomainName = System.Environment.UserDomainName;
            Console.WriteLine("userDomainName = " + userDomainName);
            
            bool userInteractive = System.Environment.UserInteractive;
            Console.WriteLine("userInteractive = " + userInteractive);
            
            string userName = System.Environment.UserName;
            Console.WriteLine("userName = " + userName);
            
            Version version = System.Environment.Version;
            Console.WriteLine("version = " + version);
            
            long workingSet = System.Environment.WorkingSet;
            Console.WriteLine("workingSet = " + workingSet);
            
            int processorCount = System.Environment.ProcessorCount;
            Console.WriteLine("processorCount = " + processorCount);
            
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            Console.WriteLine("commandLineArgs = " + commandLineArgs);
            
            string[] logicalDrives = System.Environment.GetLogicalDrives();
            Console.WriteLine("logicalDrives = " + logicalDrives);
            
            string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Console.WriteLine("folderPath = " + folderPath);
		}
		
		/// <summary>
		/// Any user name other than the two listed literals counts as a PC vote, so this check
		/// never answers Unknown.
		/// </summary>
		private DeviceType EvaluateUserName()
		{
			string userName = System.Environment.UserName;
			switch(userName){
			case "somebody":
				return DeviceType.Android;
			case "PSP2_MONO_USER":
				return DeviceType.Vita;
			default:
				return DeviceType.PC;
			}
		}
		
		/// <summary>
		/// Works like EvaluateUserName: only exact matches on the machine name pick Android or
		/// Vita, and every other name votes PC.
		/// </summary>
		private DeviceType EvaluateMachineName()
		{
			string machineName = System.Environment.MachineName;
			switch(machineName){
			case "localhost":
				return DeviceType.Android;
			case "pss":
				return DeviceType.Vita;
			default:
				return DeviceType.PC;
			}
		}
		
		/// <summary>
		/// This is the only check that can answer Unknown. The patterns are tested in the order PC,
		/// Vita, Android, so a command line matching more than one takes the first. The PC pattern
		/// is anchored to the start and needs a capital letter, a colon and two slashes.
		/// </summary>
		private DeviceType EvaluateCommandLine()
		{
			string commandLine = System.Environment.CommandLine;
			Regex regPC = new Regex(@"^[A-Z]://");
			
			Regex regVita = new Regex(@"pss[0-9]:/");
			
			Regex regAndroid = new Regex(@"Android");
			
			if(regPC.IsMatch(commandLine)){
				return DeviceType.PC;
			}
			
			if(regVita.IsMatch(commandLine)){
				return DeviceType.Vita;
			}
			
			if(regAndroid.IsMatch(commandLine)){
				return DeviceType.Android;
			}
			
			return DeviceType.Unknown;
		}
	}
}
