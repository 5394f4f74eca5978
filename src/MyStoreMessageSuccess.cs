using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;

/// <summary>
/// Shop notice after a purchase or a use, or the question whether to use an unused item or buy one
/// more. It shows the given text and shows itself.
/// </summary>
public class MyStoreMessageSuccess : Dialog
{
    public enum DialogCase
    {
        Purchased,
        Consumed,
        PurchaseOrConsume
    }

    Label Label_1;
    Button Button_1;
    Button Button_2;
    DialogCase dialogCase;

    private void InitializeWidget()
    {
        Label_1 = new Label();
        Label_1.Name = "Label_1";
        Button_1 = new Button();
        Button_1.Name = "Button_1";
        Button_2 = new Button();
        Button_2.Name = "Button_2";

        Label_1.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Label_1.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Label_1.LineBreak = LineBreak.Character;
        Label_1.HorizontalAlignment = HorizontalAlignment.Center;

        Button_1.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Button_1.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Button_1.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0.49803922f);
        Button_2.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Button_2.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Button_2.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0.49803922f);

        this.BackgroundFilterColor = new UIColor(0.29411766f, 0.5019608f, 1f, 0.7490196f);
        this.AddChildLast(Label_1);
        this.AddChildLast(Button_1);
        this.AddChildLast(Button_2);
        this.ShowEffect = new SlideInEffect()
        {
            MoveDirection = FourWayDirection.Left,
        };
        this.HideEffect = new TiltDropEffect();

        SetWidgetLayout();
        UpdateLanguage();
    }

    public void SetWidgetLayout()
    {
        this.SetPosition(0f, 0f);
        this.SetSize(640f, 320f);
        this.Anchors = Anchors.None;

        Label_1.SetPosition(38f, 29f);
        Label_1.SetSize(562f, 202f);
        Label_1.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
        Label_1.Visible = true;

        // Two buttons side by side; a single OK button sits in the middle.
        Button_1.SetPosition(dialogCase == DialogCase.Consumed ? 212f : 100f, 233f);
        Button_1.SetSize(214f, 56f);
        Button_1.Anchors = Anchors.Bottom | Anchors.Height;
        Button_1.Visible = true;

        Button_2.SetPosition(326f, 233f);
        Button_2.SetSize(214f, 56f);
        Button_2.Anchors = Anchors.Bottom | Anchors.Height;
        Button_2.Visible = dialogCase != DialogCase.Consumed;
    }

    public void UpdateLanguage()
    {
        bool isEnglish = Language.CheckLanguage();
        switch (dialogCase)
        {
            case DialogCase.Purchased:
                Button_1.Text = isEnglish ? "Yes" : "はい";
                Button_2.Text = isEnglish ? "No" : "いいえ";
                break;
            case DialogCase.PurchaseOrConsume:
                Button_1.Text = isEnglish ? "Use" : "使用する";
                Button_2.Text = isEnglish ? "Buy" : "購入する";
                break;
            default:
                Button_1.Text = "OK";
                break;
        }
    }

    public MyStoreMessageSuccess(string text, DialogCase dialogCase):base(null, null)
    {
        this.dialogCase = dialogCase;
        InitializeWidget();
        setSizeonShowing ();
        // Use (or use now) stays in the shop; ShopLogic's flow goes on in Shop.OnUpdate.
        Button_1.ButtonAction += (object sender, TouchEventArgs e) => {
            Hide();
            if (dialogCase == DialogCase.Consumed) {
                ReturnToMenu();
            } else {
                App.game.shopLogic.ConsumeTicket();
            }
        };
        Button_2.ButtonAction += (object sender, TouchEventArgs e) => {
            Hide();
            if (dialogCase == DialogCase.PurchaseOrConsume) {
                App.game.shopLogic.Purchase();
            } else {
                ReturnToMenu();
            }
        };
        Label_1.Text = text;
        Show();
    }

    /// <summary>
    /// Back to the game with the menu open on the shop, as MyStoreMessage does.
    /// </summary>
    void ReturnToMenu()
    {
        App.SetupUI();
        MenuDialog popup = new MenuDialog(MenuDialog.SelectedItem.Shop);
        popup.Show ();
    }

    void setSizeonShowing()
    {
        Showing += (object sender, EventArgs e) => {
            this.Width = App.Width * 0.7f;
            this.Height = App.Height * 0.7f;

            int FONTSIZE = (int)this.Width / 23;
            if (Language.CheckLanguage())
            {
                FONTSIZE -= 3;
            }
            Label_1.Font.Size = FONTSIZE;
            Button_1.TextFont.Size = FONTSIZE;
            Button_2.TextFont.Size = FONTSIZE;
        };
    }
}
