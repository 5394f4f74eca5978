/*
 * Stores game progress (coin stock, tickets, save time and per-type on-board coins) as a fixed
 * array of 64-bit slots followed by one check word. Save fills the array from App.game, writes it
 * to a temp file, then swaps that file in as the save file. Load reads the slots back, first
 * moving the temp file into place if the save file is absent, and applies them only when the check
 * word matches. IntervalSave, called repeatedly, runs Save once the stopwatch started in the
 * constructor passes the interval.
 */
using System;
using System.IO;
using ObteVia;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

public class UserBasicInfo{
  const string SAVE_FILE = "/Documents/savedata.dat";
  const string TEMP_FILE = "/Documents/temp.dat";

  const int num_NewVer = 13;
  int numOfInfo;
  Int64 [] info;

  public UserBasicInfo(){
    stopWatch = new System.Diagnostics.Stopwatch();
    stopWatch.Start();
  }
  public void Save(){
    numOfInfo = num_NewVer;
    info = new long[numOfInfo];

    info[0] = App.game.stockCoin.Stock;
    info[1] = App.game.stockTicket.ticket;
    info[2] = System.DateTime.Now.ToBinary();
    // Offline coins
    for(int i = 4 ; i < Coin.types.Length ; i++){
      info[i-1] = App.game.stockCoin.onBoardCoins[Coin.types[i].Name];
    }
    
    // One long per slot plus one for the check word: 13 slots give 14 * 8 = 112 bytes.
    long data_size = sizeof(long)*(numOfInfo+1);
    byte[] save_data = new byte[data_size];
    long sum = 0;
    for(int i = 0; i < numOfInfo; i++){
    	Buffer.BlockCopy(info, sizeof(long)*i, save_data, sizeof(long)*i, sizeof(long));
    	sum += info[i];
    }
    // The check word is the hash of the wrapping sum of all slots; Load recomputes it the same
    // way.
    long hash_code = sum.GetHashCode();
    Buffer.BlockCopy(BitConverter.GetBytes(hash_code), 0, save_data, numOfInfo*sizeof(long) ,sizeof(long));
    //書き換え
    using(var fileStream = File.Open(TEMP_FILE, FileMode.Create)){
      fileStream.SetLength(data_size);
      fileStream.Write(save_data, 0, (int)data_size);
      fileStream.Close();
    }
    // If the run stops after this delete, Load still finds the temp file and moves it into place.
    if(File.Exists(SAVE_FILE)){
      File.Delete(SAVE_FILE);
    }
    File.Move(TEMP_FILE, SAVE_FILE);
  }

  System.Diagnostics.Stopwatch stopWatch; //StopWatch定義
  /// <summary>
  /// Milliseconds, so 10000 saves at most every ten seconds.
  /// </summary>
  double interval = 10000; //secondtime / 1000 

  public void IntervalSave(){
    //周期自動セーブ
    if( stopWatch.ElapsedMilliseconds > interval ){
      // Reset stops and zeroes the watch, so time spent in Save is not counted toward the next
      // interval.
      stopWatch.Reset(); //ストップウォッチを止める
      Save();
      stopWatch.Start();
    }
  }

  public void Load(){
    numOfInfo = num_NewVer;
    info = new long[numOfInfo];
    System.Console.WriteLine("===loadstart===");
    if(!File.Exists(SAVE_FILE)){ //back up file exsist
      if(File.Exists(TEMP_FILE)){
        File.Move(TEMP_FILE, SAVE_FILE);
      }
    }
    if(File.Exists(SAVE_FILE)){
	    using(var fileStream = File.Open(SAVE_FILE, FileMode.Open)){
        if(fileStream != null){
    	    long file_length = fileStream.Length;
    	    byte[] loaded_data = new byte[file_length];
          fileStream.Read(loaded_data, 0, (int)file_length);
        
          long sum = 0;
    	    for(int i = 0; i < numOfInfo; i++){
    	      Buffer.BlockCopy(loaded_data, sizeof(long) * i, info, sizeof(long) * i, sizeof(long));
    	      sum += info[i];
    	    }
    	    // The check word sits right after the last slot, at byte 13 * 8 = 104.
    	    long correct_hash_code = BitConverter.ToInt64(loaded_data, numOfInfo*sizeof(long));
    	    fileStream.Close();
          //セーブデータの整合性判断
          if(sum.GetHashCode() == correct_hash_code){
    	      System.Console.WriteLine("Correct Data.");
            App.game.stockCoin.SetStock((int)info[0]);
            App.game.stockTicket.ticket = (int)info[1];
            App.game.stockCoin.exitDateTime = System.DateTime.FromBinary(info[2]);
            // Offline coins
            for(int i = 4 ; i < Coin.types.Length ; i++){
              App.game.stockCoin.onBoardCoins[Coin.types[i].Name] = (int)info[i-1];
            }
    	    }else{
            System.Console.WriteLine("Incorrect Data.");
          }
        }
      }//fileStream
    }
  }
}
