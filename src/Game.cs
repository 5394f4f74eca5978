/*
 * Builds and runs the pusher game. Init creates the stage, stocks and effect manager, lays out the
 * background, base, pusher, walls and slot box, then loads saved user data. Each frame, Update
 * turns touches inside the drop zone into coins, advances the effects and the wall effect, steps
 * the stage, and calls userBasicInfo.IntervalSave. Dropping a coin spends stock through stockCoin.
 * ConsumeTicket queues a random effect before spending a ticket and saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using Sce.PlayStation.HighLevel.Model;

using Sce.PlayStation.HighLevel.UI;

using Jitter;
using Jitter.LinearMath;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;
using Jitter.Forces;

using ObteVia;



public class Game
{
    public static UserBasicInfo userBasicInfo;
	public StockCoin stockCoin;
    public StockTicket stockTicket;

    public SpecialEffectManager specialEffectManager;

    public UserData myData;

	public SlotBox slotBox;

	public ObteVia.Stage stage;
    public WallEffect wallEffect;
	GraphicsContext graphics;

    float tableWidth;
    
    ImagePanel background;

    public ShopLogic shopLogic;
	public Game()
	{
		
	}

    public void Dispose()
    {
        stage.Dispose();
    }

	public void Init (GraphicsContext graphics)
	{
		this.graphics = graphics;
		
        shopLogic = new ShopLogic();

		stage = new ObteVia.Stage(graphics);

        specialEffectManager = new SpecialEffectManager();

        stockCoin = new StockCoin();
        stockTicket = new StockTicket();
        userBasicInfo = new UserBasicInfo();

        BuildScene();

        userBasicInfo.Load();
        stockCoin.addCoinFromExitTime();

        LoadData();
    }

    void LoadData()
    {
        myData = new UserData();
        myData.LoadUserDictionary();
    }

    void BuildScene()
    {
        float xyAspect = 16f/9f; // W/H
        background = new ImagePanel(
            new Vector3(0, 0, 32600f),
            xyAspect * App.Height, App.Height,
            Language.name("/Application/assets/Textures/haikei.png"),     
            1,0
        );
        background.enableOrtho = true;
        background.enableDepthTest = true;

        stage.Add(background);

        PusherBase pb = new PusherBase(new JVector(0, -10, 0));
        stage.Add(pb);

        JVector basePoint = pb.body.Position; //本体モデルの台中心
        JVector baseSize = ((BoxShape)pb.body.Shape).Size; // 台サイズ

        // Equals the base box width, 32, from PusherBase.
        tableWidth = baseSize.X;

        float absoluteDistance = 12; //台の奥端からプッシャー本体の前端までの距離

        JVector pusherSize = new JVector(31.9f, 3f, 30f);
        // With the base at Y -10 and size 32x56x75, this gives X 0, Y -10+28+1.5 = 19.5 and Z
        // -37.5+30+12 = 4.5.
        JVector pusherBodyPoint = new JVector(
            basePoint.X,
            basePoint.Y + baseSize.Y / 2 + pusherSize.Y / 2,
            basePoint.Z - baseSize.Z / 2 + pusherSize.Z + absoluteDistance
        );
            
        // 本体だけジッターと見た目のサイズを合わせる
        float vanish = 0.0001f;
        pusherSize.X -= vanish;
        pusherSize.Y -= vanish;
        pusherSize.Z -= vanish;
        // Only the physics box is built from the shrunken size; the wall math below uses the
        // restored size.
        Pusher pusher = new Pusher(pusherBodyPoint, pusherSize);
        stage.Add(pusher);
        // 戻しておく
        pusherSize.X += vanish;
        pusherSize.Y += vanish;
        pusherSize.Z += vanish;

        float KabeHeight = 40f;
        float sideWidth = 6.5f;
        // Each side wall is 12 shorter than the pusher depth (30 - 12 = 18).
        float sideWallDepth = pusherSize.Z - 12;

        JVector frontWallSize = new JVector(pusherSize.X, KabeHeight, sideWidth);
        float offset = 14;
        // offset moves the front wall 14 units toward +Z from the pusher's back face. This keeps it
        // overlapping the pusher so coins cannot fall behind.
        JVector shadan1Position = new JVector(
            pusherBodyPoint.X,
            pusherBodyPoint.Y + pusherSize.Y / 2 + frontWallSize.Y / 2,
            pusherBodyPoint.Z - pusherSize.Z / 2 - frontWallSize.Z/2 + offset
        );

        stage.AddBox(shadan1Position, JVector.Zero, frontWallSize);

        JVector sideWallSize1 = new JVector(sideWidth, KabeHeight, sideWallDepth);
        // This gives X 15.95+3.25 = 19.2, Y -10+28+20 = 38 and Z 0.25+3.25+9 = 12.5. The wall
        // stands on the base just past the pusher's right edge and runs from Z 3.5 to 21.5, flush
        // with the front wall's +Z face.
        JVector sideWall1Position = new JVector(
            shadan1Position.X + pusherSize.X / 2 + sideWallSize1.X / 2,
            basePoint.Y + baseSize.Y /2 + sideWallSize1.Y / 2,
            shadan1Position.Z + frontWallSize.Z / 2 + sideWallSize1.Z / 2);

        stage.AddBox(sideWall1Position, JVector.Zero, sideWallSize1);

        // Mirrors the same wall to X -19.2 for the other side.
        sideWall1Position.X *= -1f;
        stage.AddBox(sideWall1Position, JVector.Zero, sideWallSize1);

        // slot
        slotBox = new SlotBox(new Vector3(basePoint.X, -1.86f, -1.68f));
        stage.Add(slotBox);


        // wall effect
        wallEffect = new WallEffect(JVector.Zero);
    }

	public void Update(List<TouchData> touchDatas)
	{
		CheckTouch(touchDatas);

        specialEffectManager.Update();
        wallEffect.Update();

		stage.Update();

        userBasicInfo.IntervalSave();
	}

    public void ConsumeTicket()
    {
        specialEffectManager.EnqueueRandom();

        // 消費
        stockTicket.ConsumeTicket();

        //【保存】
        userBasicInfo.Save();
    }


    private bool RectangleContainsPoint(Rectangle rect, TouchData point)
    {
        // The comparisons are strict, so a touch exactly on an edge counts as outside.
        return 
            rect.X + rect.Width > point.X &&
            rect.X < point.X &&
            rect.Y + rect.Height > point.Y &&
            rect.Y < point.Y;

    }

    private void DropCoinAt(JVector position)
    {
        Coin coin = BodySpriteFactory.Create<CoinA>(position, true);
        PopupManager.ShowTwinkle(coin.body.position, new Vector2(7.0f, 10f));

        //メダルをストックから引く
        stockCoin.addStock(-1);

        stockCoin.drop();
    }

    /// ドロップ場所から台に落下する
	private void CheckTouch(List<TouchData> touchDatas)
	{
        // In touch coordinates this accepts X between -0.3 and 0.3 and Y between -0.5 and 0.3.
        Rectangle rect = new Rectangle(-0.3f, -0.5f, 0.6f, 0.8f);

        foreach(TouchData touchData in touchDatas){
            // Every touch that goes down inside the zone in this frame drops its own coin, and
            // each one rechecks stock first.
            if (touchData.Status == TouchStatus.Down && RectangleContainsPoint(rect, touchData)){
                
                if(stockCoin.Stock > 0 && stockCoin.coinRest != 0){
                    // No randomness, so the drop starts at Y 30 and Z 10.
                    JVector position = Coin.RandomPosition(false, false, false);

                    // メダル投下場所x値
                    float x = touchData.X * tableWidth * 3f;
                    x = Math.Min(Math.Max(-tableWidth / 3f, x), tableWidth / 3f);

                    position.X = x;
                    DropCoinAt(position);
                }
            }
        }
	}

	public void Render()
	{
		if(stage != null){
			stage.Render();
		}
	}
}
