/*
 * Builds a message dialog with a centered label and an OK button, then sizes and shows it. The
 * public constructor sets the text and makes OK hide the dialog. It makes every hide rebuild the
 * app UI and open the menu on its shop item, then shows the dialog at once. A subclass uses the
 * protected constructor and does that wiring itself. Both constructors register a Showing handler
 * that resizes the dialog and its fonts to the screen each time it appears.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;

public class MyStoreMessage : Dialog
{
    protected Label Label_1;
    protected Button Button_1;

    private void InitializeWidget()
    {
        Label_1 = new Label();
        Label_1.Name = "Label_1";
        Button_1 = new Button();
        Button_1.Name = "Button_1";

        Label_1.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Label_1.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Label_1.LineBreak = LineBreak.Character;
        Label_1.HorizontalAlignment = HorizontalAlignment.Center;

        Button_1.TextColor = new UIColor(1f, 1f, 1f, 1f);
        Button_1.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
        Button_1.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0.49803922f);

        this.BackgroundFilterColor = new UIColor(0.29411766f, 0.5019608f, 1f, 0.7490196f);
        this.AddChildLast(Label_1);
        this.AddChildLast(Button_1);
        this.ShowEffect = new SlideInEffect()
        {
            MoveDirection = FourWayDirection.Left,
        };
        this.HideEffect = new TiltDropEffect();

        SetWidgetLayout();
        UpdateLanguage();
    }

    /// <summary>
    /// These fixed 640 by 320 positions are only the starting layout; the Showing handler later
    /// resets the dialog to 70 percent of the screen, and the anchors set how the label and button
    /// follow that change.
    /// </summary>
    public void SetWidgetLayout()
    {
        this.SetPosition(0f, 0f);
        this.SetSize(640f, 320f);
        this.Anchors = Anchors.None;

        Label_1.SetPosition(38f, 29f);
        Label_1.SetSize(562f, 202f);
        Label_1.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
        Label_1.Visible = true;

        Button_1.SetPosition(212f, 233f);
        Button_1.SetSize(214f, 56f);
        Button_1.Anchors = Anchors.Bottom | Anchors.Height;
        Button_1.Visible = true;
    }

    public void UpdateLanguage()
    {
        Button_1.Text = "OK";
    }

    public MyStoreMessage(string text):base(null, null)
    {
        InitializeWidget();
        // Must come after InitializeWidget, because the handler it registers changes the fonts of
        // Label_1 and Button_1.
        setSizeonShowing ();
        Button_1.ButtonAction += (object sender, TouchEventArgs e) => {
            Hide();
        };
        // Runs on every hide, not only OK presses, so any way of closing the dialog leads back to
        // the menu.
        Hiding += (object sender, DialogEventArgs e) => {
            App.SetupUI();
            MenuDialog popup = new MenuDialog(MenuDialog.SelectedItem.Shop);
            popup.Show ();
        };
        Label_1.Text = text;
        Show();
    }

    /// <summary>
    /// The same dialog for a subclass, which wires the buttons and shows it.
    /// </summary>
    protected MyStoreMessage():base(null, null)
    {
        InitializeWidget();
        setSizeonShowing ();
    }

    void setSizeonShowing()
    {
        Showing += (object sender, EventArgs e) => {
            this.Width = App.Width * 0.7f;
            this.Height = App.Height * 0.7f;

            // The cast applies to Width before dividing, so this is integer division: a 960-wide
            // screen gives a width of 672 and 672 / 23 = 29, or 26 when CheckLanguage returns
            // true.
            int FONTSIZE = (int)this.Width / 23;
            if (Language.CheckLanguage())
            {
                FONTSIZE -= 3;
            }
            Label_1.Font.Size = FONTSIZE;
            Button_1.TextFont.Size = FONTSIZE;
        };
    }
}
