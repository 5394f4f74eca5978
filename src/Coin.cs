/*
 * Coins are physics bodies dropped onto the pusher table. Each coin checks its own height every
 * Update; once it falls below Y 10 it marks itself dead, and if it fell off the front within the
 * table span it runs OnDrop. In the coin kinds here, OnDrop plays a sound, adds stock, shows a
 * popup and may spawn one more coin drawn from a weight table over types. OnShown and OnHidden add
 * the coin to and remove it from the on-board count by its type name, so they must be called in
 * pairs.
 */
using System;

using Sce.PlayStation.Core;

using Sce.PlayStation.HighLevel.Model;

using Jitter;
using Jitter.LinearMath;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;

using ObteVia;

public class Coin : BodySprite
{
    /// <summary>
    /// Table width used for the drop test; the integer division makes its half 15.
    /// </summary>
    const int tableWidth = 30;
    const float forceLimit = 100000;

    static public Type[] types = new Type[]{
        typeof(CoinA),
        typeof(CoinB),
        typeof(CoinC),
        typeof(CoinD),
        typeof(CoinE),
        typeof(CoinF),
        typeof(CoinI),
        typeof(CoinJ),
        typeof(CoinK),
        typeof(CoinL),
    };

    protected string dropSound = "CoinA";
    
    private ulong frame;
    
    static float[] posList = new float[]{
        0, 2, -2, 4, -4, 6, -6, 8, -8, 10, -10
    };

    /// <summary>
    /// Shared by every coin and every call, so successive randomised drops step through posList: X
    /// offsets 0, +2, -2, +4 and so on, wrapping after the eleventh.
    /// </summary>
    static int posIndex = 0;

    public Coin()
    {
        modelOffset = new Vector3(0, -0.3f, 0);
    }

    public virtual void OnDrop()
    {
        // SE
        SoundManager.Play(dropSound, false, 0.5f, 0.0f);
    }

    public override void OnShown()
    {
        App.game.stockCoin.AddOnBoardCoins(this.GetType().ToString(), 1);

        frame = 0;
    }

    public override void InitBody(Shape shape, JVector position)
    {
        base.InitBody(shape, position);

        if (this.body != null) {
            this.body.Material.Restitution = -1e9f;
        }
    }

    public override void Update()
    {
        if (body == null) return;

        // Only positive force components are capped at forceLimit; negative ones pass unchanged.
        if (body.force.X > forceLimit) { body.force.X = forceLimit; }
        if (body.force.Y > forceLimit) { body.force.Y = forceLimit; }
        if (body.force.Z > forceLimit) { body.force.Z = forceLimit; }

        // しばらく縦回転を許さない
        if (frame < 100) {
            body.angularVelocity = JVector.Zero;
        }
        
        
        // Every coin below Y 10 is flagged dead. Only coins inside Z 38..120 and X between -18 and
        // 18 (15 plus margin 3) count as dropped; the others are only flagged.
        if (body.Position.Y < 10){
            isDead = true;

            float margin = 3.0f; //台との当たり判定のかかり逃げ
            
            if (
                38 < body.Position.Z && body.Position.Z < 120 &&
                -(tableWidth/2 + margin) < body.Position.X && body.Position.X < tableWidth/2 + margin ){
                OnDrop();
            }
        }

        // frame restarts at 0 in OnShown, so this sound plays once, 30 updates after the coin
        // appears.
        if (frame == 30) {
            SoundManager.Play("CoinA", false, 0.5f, 0.0f);
        }
        
        frame++;
    }

    public override void OnHidden()
    {
        base.OnHidden();
        App.game.stockCoin.AddOnBoardCoins(this.GetType().ToString() , -1);
    }

    protected Type GetRandomCoin(float[] table)
    {
        // The weights line up by position with types, so weight i belongs to types[i]. Next can
        // give null, which callers check.
        ObteVia.ProbabilityTable<Type> drops = new ObteVia.ProbabilityTable<Type>(table, types);
        drops.SetMax(100);
        return drops.Next();
    }

    // 出現位置ランダム
    static public JVector RandomPosition(bool randX, bool randY, bool randZ)
    {
        // 初期位置
        JVector position = new JVector(0, 30, 10);
        return RandomPosition(randX, randY, randZ, position);
    }

    // 出現位置ランダム
    static public JVector RandomPosition(bool randX, bool randY, bool randZ, JVector center)
    {
        if (randX) {
            center.X += posList[posIndex++];
            if (posIndex >= posList.Length) {
                posIndex = 0;
            }
        }
        if (randZ) {
            // Random.Next excludes its upper bound, so Z moves by -2..1 and, below, Y moves by
            // -5..4.
            center.Z += random.Next(-2, 2);
        }
        if (randY) {
            center.Y += random.Next(-5, 5);
        }

        return center;
    }
}


// 銅
public class CoinA : Coin
{
    public CoinA(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.5f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(normal).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        
        //All機械割
        App.game.stockCoin.addStock(1);

        // チェーンがありうる
        // ランダム召喚
        float[] weights = new float[]{
            0, 12, 0, 0, 5, 0, 0, 0, 0, 0
        };

        // With these weights only CoinB (12) and CoinE (5) can be chosen as the follow-up coin.
        Type type = GetRandomCoin(weights);
        if (type != null) {
            // The follow-up coin appears at Y 30 with a spread of -5..4, at Z 10.5, and at the
            // next X offset from posList.
            BodySprite sprite = BodySpriteFactory.Create(type, RandomPosition(true, true, false, new JVector(0,30,10.5f)), true);
            PopupManager.ShowTwinkle(sprite.body.position, new Vector2(7.0f, 10f));
        }

        PopupManager.ShowPop(body.position, Language.name("/Application/assets/Textures/+1.png"));
        Console.WriteLine(App.game.stockCoin.Stock);

    }
    
}

// 元銅
public class CoinB : Coin
{

    public CoinB(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(choco).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        
        //All機械割
        App.game.stockCoin.addStock(2);
        
        // チェーンがありうる
        // ランダム召喚
        float[] weights = new float[]{
            0, 10, 15, 1f, 20, 1f, 0, 0, 0, 0
        };

        // The nonzero weights pick among CoinB, CoinC, CoinD, CoinE and CoinF.
        Type type = GetRandomCoin(weights);
        if (type != null) {
            BodySprite sprite = BodySpriteFactory.Create(type, RandomPosition(true, true, false, new JVector(0, 30, 10.5f)), true);
            PopupManager.ShowTwinkle(sprite.body.position, new Vector2(7.0f, 10f));
        }

        PopupManager.ShowPop(body.position, Language.name("/Application/assets/Textures/+2.png"));
    }
}


// 銀
public class CoinC : Coin
{
    public CoinC(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(premium).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        
        //All機械割
        App.game.stockCoin.addStock(5);
        
        // チェーンがありうる
        // ランダム召喚
        float[] weights = new float[]{
            0, 30, 10, 10, 20, 5, 1, 0.75f, 0, 0
        };

        // Adds CoinI and CoinJ as possible follow-ups on top of CoinB to CoinF.
        Type type = GetRandomCoin(weights);
        if (type != null) {
            BodySprite sprite = BodySpriteFactory.Create(type, RandomPosition(true, true, false, new JVector(0, 30, 10.5f)), true);
            PopupManager.ShowTwinkle(sprite.body.position, new Vector2(7.0f, 10f));
        }

        PopupManager.ShowPop(body.position, Language.name("/Application/assets/Textures/+5.png"));
    }
}
