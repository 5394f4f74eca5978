/*
 * Keeps a coin stock that refills by one per minute while it is below 50, plus four drop slots;
 * each used slot stays busy for three seconds. Update runs every frame from App.Update: it frees
 * slots whose timer has passed the interval and advances the refill timer, writing the seconds
 * left to countDown. drop takes a free slot. addCoinFromExitTime credits refills for the time
 * passed since exitDateTime. addStock caps the total at stockLimit. onBoardCoins keeps a count for
 * each entry of Coin.types.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

public class StockCoin
{
	private int stock;
	public int countDown;
	public DateTime exitDateTime;
	public int coinRest;
	public int stockLimit = 99999;
	private double dropableInterval = 3000;
	private double stockInterval = 60000;
	private int autoIncrementLimit = 50;
	Stopwatch stockStopWatch;
	List<Stopwatch> dropStopWatch;
	public Dictionary<string, int> onBoardCoins = new Dictionary<string, int>();

	public StockCoin ()
	{
		stock = 50;
		coinRest = 4;
		stockStopWatch = new Stopwatch();
		dropStopWatch = new List<Stopwatch>();
		for(var i = 0; i < 4; i++) {
			dropStopWatch.Add(new Stopwatch());
		}
		for(var i = 0; i < Coin.types.Length; i++) {
			onBoardCoins.Add(Coin.types[i].ToString(), 0);
		}
	}

	public int Stock {
	    get { return this.stock; }
	}
	public void SetStock (int stock) {
		this.stock = stock;
		Console.WriteLine("Stock changed to " + this.stock);
	}
		
	public void Update() {
		foreach (var watch in dropStopWatch) {
			if (watch.IsRunning && watch.ElapsedMilliseconds > dropableInterval) {
				watch.Reset();
				coinRest++;
			}
		}
        if (stock < autoIncrementLimit) {
            stockStopWatch.Start();
            // Seconds left until the next coin, rounded up: 59,200 ms elapsed gives ceil(0.8) = 1.
            countDown = (int)Math.Ceiling((stockInterval - stockStopWatch.ElapsedMilliseconds) / 1000);
            if (stockStopWatch.ElapsedMilliseconds > stockInterval) {
                addStock(1);
                stockStopWatch.Reset();
            }
        } else {
            countDown = 0;
            stockStopWatch.Reset();
        }
    }
	public void PurchaseCoin (int coin) {
		addStock(coin);
	}

	public void Term()
	{

	}


	public void drop() {
		// Starts the first idle stopwatch. If all four are already running, nothing changes.
		foreach (var watch in dropStopWatch) {
			if(!watch.IsRunning) {
				watch.Start();
				coinRest--;
				break;
			}
		}
	}

	public void addCoinFromExitTime () {
		if (stock < autoIncrementLimit && exitDateTime != DateTime.MinValue) {
			DateTime now = DateTime.Now;
			// Counts whole minutes since exit, so 2.5 minutes away gives 2 coins. The total is
			// then held at autoIncrementLimit.
			int coin = (int) ((now - exitDateTime).TotalMilliseconds / stockInterval);
			if (coin > 0) {
				addStock(coin);
				if (stock > autoIncrementLimit) {
					stock = autoIncrementLimit;
				}
			}
		}
	}

	public void addStock(int coin)
	{
		stock += coin;
		if (stock > stockLimit) {
			stock = stockLimit;
		}
	}

	public bool isLimit(int coin)
	{
		if (coin > stockLimit) {
			return true;
		}
		return false;
	}

	public int AddOnBoardCoins(string coinType, int addCoin)
	{
		// A type that was not added in the constructor throws KeyNotFoundException.
		onBoardCoins[coinType] = onBoardCoins[coinType] + addCoin;
		return onBoardCoins[coinType];
	}
}
