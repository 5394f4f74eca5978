/*
 * Special coins, each a cylinder of height 0.8 and radius 3.75 whose model is picked through
 * Language.name, so a copy under assets/en replaces it for English when one exists. On a drop each
 * coin first runs Coin's own OnDrop and then does one thing. CoinD adds one ticket to the stock.
 * CoinE, CoinF and CoinK add a slot credit of type Normal, High or Fever. CoinI and CoinJ collect
 * a monster, and CoinJ favours monsters not yet held.
 */
using Jitter.LinearMath;
using Jitter.Collision.Shapes;

// Special coins pay no stock: each drop does its one job.

// ラッキー帽子
public class CoinD : Coin
{
    public CoinD(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinD).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        App.game.stockTicket.PurchaseTicket(1);
    }
}

// スロット
public class CoinE : Coin
{
    public CoinE(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinE).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        App.game.slotBox.AddCredit(SlotBox.CreditType.Normal);
    }
}

// スロット（高確率）
public class CoinF : Coin
{
    public CoinF(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinF).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        App.game.slotBox.AddCredit(SlotBox.CreditType.High);
    }
}

// モンスター
public class CoinI : Coin
{
    public CoinI(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinI).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        // With false the pick is among all monsters, so the drop may hit one already held, and
        // then nothing is marked, saved or shown; a monster not held before pauses the game and
        // opens its page.
        App.game.myData.CollectMonster(false);
    }
}

// モンスター（未所持）
public class CoinJ : Coin
{
    public CoinJ(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinJ).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        // True limits the pick to monsters not yet held, so each such drop adds one until every
        // monster is held; after that the pick is among all of them and finds nothing new.
        App.game.myData.CollectMonster(true);
    }
}

// スロット（フィーバー）
public class CoinK : Coin
{
    public CoinK(JVector position)
    {
        InitBody(new CylinderShape(0.8f, 3.75f), position);

        // モデル
        InitModel(Language.name("/Application/assets/models/coins/coin_01(CoinK).mdx"), 0.438f);
    }

    // 投下
    public override void OnDrop()
    {
        base.OnDrop();
        App.game.slotBox.AddCredit(SlotBox.CreditType.Fever);
    }
}
