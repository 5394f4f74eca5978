/*
 * Runs a three-drum slot machine fed by a queue of credits. Update waits until every drum is idle
 * and a credit is queued, then starts a spin after more than 60 such frames with no special effect
 * acting. The credit's type picks a probability table, and its draw decides the action, or none
 * for a miss, and so the panels the drums stop on. CheckHit pays the drawn action once all drums
 * are idle. SlotBox has no physics body, so Render only places the drums.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.Model;

public class SlotBox : BodySprite
{
    

    public enum CreditType
    {
        Normal,
        High,
        Fever
        
    }
    
    /// <summary>
    /// Each entry is one spin; StartSlot dequeues one per start.
    /// </summary>
    public Queue<CreditType> credit = new Queue<CreditType>();
    List<SlotDrum> slotDrums;

    int waitFrame;

    Dictionary<CreditType, ObteVia.ProbabilityTable<ObteVia.SlotAction>> pTables;

    // 定数　
    List<ObteVia.SlotAction> slotActions;

    // 現在の状態
    ObteVia.SlotAction nextSlotAction;
    
    public SlotBox(Vector3 pos)
    {
        modelOffset = pos;

        waitFrame = 0;

        // Must run first, because it fills slotActions, which GetImageList reads.
        InitPTable();

        slotDrums = new List<SlotDrum>();

        float width = 2 * 4;
        float height = width;

        // Panel i of each drum shows slotActions[i] only while every action has an image, since
        // null images are skipped.
        string[] images = GetImageList().ToArray();

        slotDrums.Add(new SlotDrum(new Vector3(-width, 0, 0), width, height, images));
        slotDrums.Add(new SlotDrum(new Vector3(0, 0, 0), width, height, images));
        slotDrums.Add(new SlotDrum(new Vector3(width, 0, 0), width, height, images));
    }

    List<String> GetImageList()
    {
        List<String> results = new List<string>();
        foreach(ObteVia.SlotAction slotAction in slotActions)
        {

            Console.WriteLine(slotAction.image);
            if(slotAction.image != null){
                results.Add(slotAction.image);
            }

        }

        return results;
    }


    public bool AllDrumsStopped()
    {
        foreach(SlotDrum slotDrum in slotDrums) {
            if (slotDrum.state is ObteVia.IdleState == false) {
                return false;
            }
        }

        return true;
    }

    void InitPTable()
    {
        ObteVia.SlotAction[] actions = new ObteVia.SlotAction[]{
            new ObteVia.CoinCSlotAction(),
            new ObteVia.CoinDSlotAction(),
            new ObteVia.CoinESlotAction(),
            new ObteVia.CoinFSlotAction(),
            new ObteVia.CoinISlotAction(),
            new  ObteVia.CoinJSlotAction(),
            new ObteVia.CoinKSlotAction(),
            new ObteVia.CoinLSlotAction(),
            new ObteVia.DraculaSlotAction(),
            new ObteVia.FrankenSlotAction(),
            new ObteVia.KaibutukunSlotAction(),
            new ObteVia.KingSlotAction(),
        };

        ObteVia.ProbabilityTable<ObteVia.SlotAction> pTableNormal = new ObteVia.ProbabilityTable<ObteVia.SlotAction>(
            new float[] { 
                // HITOの割合
                0.5f, 1.5f, 2.5f, 3.5f, 13f, 2.25f, 2.5f, 12.0f, 2.67f, 2.33f, 1.67f, 0.13f
            },
            actions
        );

        ObteVia.ProbabilityTable<ObteVia.SlotAction> pTableHigh = new ObteVia.ProbabilityTable<ObteVia.SlotAction>(
            new float[] { 
                1.0f, 3.0f, 5.0f, 7.0f, 5.5f, 4.5f, 5f, 10.0f, 8, 7, 5, 0.4f
            },
            actions
        );

        // Only the last four actions have weight here, summing to 100. The Normal weights sum to
        // 44.55 and the High weights to 61.4.
        ObteVia.ProbabilityTable<ObteVia.SlotAction> pTableFever = new ObteVia.ProbabilityTable<ObteVia.SlotAction>(
            new float[] { 
                0, 0, 0, 0, 0, 0, 0, 0, 37, 35, 18 ,10
            },
            actions
        );

        pTableNormal.SetMax(100);
        pTableHigh.SetMax(100);
        pTableFever.SetMax(100);
        
        pTables = new Dictionary<CreditType, ObteVia.ProbabilityTable<ObteVia.SlotAction>>();
        pTables.Add(CreditType.Normal, pTableNormal);
        pTables.Add(CreditType.High, pTableHigh);
        pTables.Add(CreditType.Fever, pTableFever);

        // Kept in the same order as the weight arrays, so IndexOf on a drawn action gives the
        // panel index the drums stop on.
        slotActions = new List<ObteVia.SlotAction>(actions);
    }

    public void AddCredit(CreditType type)
    {
        credit.Enqueue(type);
    }
    
    void StartSlot()
    {
        var type = credit.Dequeue();
        this.nextSlotAction = pTables[type].Next();

        // 当りの場合: index
        var hitSlotIndex = slotActions.IndexOf(this.nextSlotAction);

        int[] stopNumbers = new int[slotDrums.Count];

        if (this.nextSlotAction == null) {
            // 外れ　ランダム
            for (int i = 0; i < stopNumbers.Length; i++) {
                stopNumbers[i] = random.Next(slotActions.Count);
                
                // Forcing the last stop to differ from the second keeps a miss from showing three
                // equal panels. A second stop of 4 makes the last 3, and a second stop of 0 makes
                // it 1.
                if (i == stopNumbers.Length - 1) {
                    // 最後は一つ前と違う数にする
                    int limit = stopNumbers[i - 1] - 1;
                    if (limit < 0) {
                        limit = stopNumbers[i-1] + 1;
                    }

                    stopNumbers[i] = limit;
                }
            }
        }
        else {
            // 当たり
            for (int i = 0; i < stopNumbers.Length; i++) {
                stopNumbers[i] = hitSlotIndex;
            }
        }

        for (int i = 0; i < slotDrums.Count; i++) {
            slotDrums[i].StartSlot(stopNumbers[i]);
        }
    }

    /// コインをドロップした結果が当たりだったかを確認する
    public void CheckHit()
    {
        if (CheckWin()) {
            nextSlotAction.Win();
            nextSlotAction = null;
        }
    }

    /// 決められた当たり数字が出ているかを確認する
    bool CheckWin()
    {
        // A win needs all drums stopped and a non-null action. CheckHit clears the action after
        // paying it, so one hit pays once.
        return AllDrumsStopped() && nextSlotAction != null;
    }
    
    public override void Update()
    {
        if (AllDrumsStopped() && credit.Count > 0 ) {
            waitFrame++;

            // waitFrame counts frames spent idle with a credit queued and resets only when a spin
            // starts. A start is held off until the 61st such frame, and then for as long as an
            // effect is acting.
            if (waitFrame > 60 && App.game.specialEffectManager.IsActing() == false) {
                StartSlot();
                waitFrame = 0;
            }
        }

        
        // Drums are updated every frame, spinning or not, so their panel layout runs even when
        // idle.
        foreach (SlotDrum slotDrum in slotDrums) {
            slotDrum.Update();
        }
    }

    public override void Render(GraphicsContext graphics, GameShaderProgram program)
    {
        // Each frame the drums take this translation as their parent World.
        Matrix4 world = Matrix4.Translation(modelOffset);

        foreach (SlotDrum slotDrum in slotDrums) {
            slotDrum.World = world;
            slotDrum.Render(graphics, program);
        }
    }
}
