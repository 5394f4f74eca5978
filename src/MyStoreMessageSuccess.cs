using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Imaging;

/// <summary>
/// Shop notice after a purchase or a use, or the question whether to use an unused item or buy one
/// more. Like MyStoreMessage it shows the given text and shows itself.
/// </summary>
public class MyStoreMessageSuccess : MyStoreMessage
{
    public enum DialogCase
    {
        Purchased,
        Consumed,
        PurchaseOrConsume
    }

    Button Button_2;

    public MyStoreMessageSuccess(string text, DialogCase dialogCase)
    {
        // A second button beside the first one, except for the plain OK of Consumed.
        Button_2 = new Button();
        Button_2.Name = "Button_2";
        Button_2.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Button_2.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Button_2.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0.49803922f);
        Button_2.SetPosition(326f, 233f);
        Button_2.SetSize(214f, 56f);
        Button_2.Anchors = Anchors.Bottom | Anchors.Height;
        Button_2.Visible = dialogCase != DialogCase.Consumed;
        this.AddChildLast(Button_2);

        bool isEnglish = Language.CheckLanguage();
        if (dialogCase == DialogCase.Purchased)
        {
            Button_1.SetPosition(100f, 233f);
            Button_1.Text = isEnglish ? "Yes" : "はい";
            Button_2.Text = isEnglish ? "No" : "いいえ";
        }
        else if (dialogCase == DialogCase.PurchaseOrConsume)
        {
            Button_1.SetPosition(100f, 233f);
            Button_1.Text = isEnglish ? "Use" : "使用する";
            Button_2.Text = isEnglish ? "Buy" : "購入する";
        }

        // Use (or use now) and buy stay in the shop: ShopLogic's flow goes on in Shop.OnUpdate.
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
        Showing += (object sender, EventArgs e) => {
            Button_2.TextFont.Size = Button_1.TextFont.Size;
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
}
