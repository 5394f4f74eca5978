/*
 * Runs the program's frame loop. Main calls Init, then repeats SystemEvents.CheckEvents, Update
 * and Render while loop is true, and calls Term after the loop ends. Init detects the device type,
 * creates the graphics context, initializes UISystem and shows a LoadingScene. SetupUI later
 * replaces that scene with a GameScene. The public static fields are shared state for other
 * classes: graphics, game, isGamePause, and the screen Width and Height.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;
using UICatalog;
using ObteVia;

public class App
{
    public static ModelFactory modelFactory = new ModelFactory();
    public static SoundFactory soundFactory = new SoundFactory();
    public static BgmFactory bgmFactory = new BgmFactory();
    public static TextureFactory textureFactory = new TextureFactory();

	public static GraphicsContext graphics = null;
    public static Game game = null;
	/// <summary>
	/// Main keeps looping while this is true, so setting it to false ends the loop and lets Term
	/// run.
	/// </summary>
	public static bool loop=true;
    /// <summary>
    /// Starts as true, so Update skips game.Update. Update calls game.Update without testing game
    /// for null, so game has to be assigned before this becomes false.
    /// </summary>
    public static bool isGamePause=true;
    public static float currentFps = 30f;
	/// <summary>
	/// Holds the screen size in pixels, filled by SetupGraphics. Camera reads these values for its
	/// orthographic matrix, so a Camera built before SetupGraphics runs would see 0.
	/// </summary>
	public static float Width = 0;
	public static float Height = 0;
	public static DeviceDiscrimination.WhatDevice.DeviceType deviceType = DeviceDiscrimination.WhatDevice.DeviceType.Unknown; 
	// fps calc
	static Stopwatch fpsStopwatch = null;
    static Stopwatch perfStopwatch = null;
    //debug info
    public static string statsText = "";

    static void Main (string[] args)
	{
		// Init
		Init();
		// MainLoop
		while (loop) {
			SystemEvents.CheckEvents();
			Update();
            Render();
		}
		// Term
		Term();
	}
	
	static void Init()
	{
        fpsStopwatch = new Stopwatch();
        perfStopwatch = new Stopwatch();
        DeviceDiscrimination.WhatDevice whatDevice = new DeviceDiscrimination.WhatDevice();
        deviceType = whatDevice.Discrimination();
        Console.WriteLine("This device is " + deviceType);
        
		// SetupGraphics has to come before SetScene because it is what initializes UISystem.
		SetupGraphics();

        //loading...
        UISystem.SetScene(new LoadingScene());
    }
	
	public static void SetupUI () {
        //setup first scene.
        UISystem.SetScene(new GameScene(graphics, false));        
    }
    static void SetupGraphics()
    {
	    // Set up the graphics system
	    graphics = new GraphicsContext();
		ImageRect rect = graphics.Screen.Rectangle;
	    Width = rect.Width;
	    Height = rect.Height;


	    UISystem.Initialize(graphics);
    }
	
	static void Update()
	{
        // Query touch for current state
        List<TouchData> touch = Touch.GetData(0);
        UISystem.Update(touch);
        
        if (!isGamePause)
        {
            game.Update(touch);
        }
        // The coin stock is updated even while the game is paused, so its refill and drop timers
        // keep running during a pause.
        if( game != null && game.stockCoin != null ) {
            game.stockCoin.Update() ;
        }
    }
	
	static void Term()
	{
        game.stockCoin.Term() ;
        graphics.Dispose();
        game.Dispose();
    }

    static void UpdateFps()
    {
        // Converts the frame time in whole milliseconds to frames per second: 33 ms since the last
        // reset gives 1 / 0.033 ≈ 30.3.
        currentFps = 1.0f / ((float)fpsStopwatch.ElapsedMilliseconds / 1000);
        fpsStopwatch.Reset();
        fpsStopwatch.Start();
    }

    /// <summary>
    /// Times a single call of action with the shared perfStopwatch and returns the elapsed whole
    /// milliseconds as a float.
    /// </summary>
    static float Perform(Action action)
    {
        perfStopwatch.Reset();
        perfStopwatch.Start();
        action();
        float r = perfStopwatch.ElapsedMilliseconds;
        perfStopwatch.Stop();
        return r;
    }

	static bool Render()
	{
        // UpdateFps runs once per Render, so currentFps covers the whole time between frames,
        // including event checks and Update.
        UpdateFps();
		// Clear buffer
	    graphics.SetClearColor(0.1f,0.1f,0.2f,0.0f);
	    graphics.Clear();

	    if (game != null)
        {
            game.Render();
        }
	
	    // Render UI
	    Sce.PlayStation.HighLevel.UI.UISystem.Render();
	
        // Present buffer
        graphics.SwapBuffers();
	    return true;
    }

	
}
