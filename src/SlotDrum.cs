/*
 * A reel of image panels, one per image, stacked downward from headY, with a state object driving
 * its speed. Each Update lays the panels out by speed and then runs the current state. StartSlot
 * records the target panel and switches to the starting state.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.Model;

public class SlotDrum : BodySprite
{
    public float accel;

	public float speed;

    public ObteVia.SState state;

    public float Width;
    public float Height;

    public List<ImagePanel> panels = new List<ImagePanel>();

    public float headY = 59f;

    public Matrix4 World = Matrix4.Identity;

    //現在の当たり模様
    public int stopNum;

    public SlotDrum(Vector3 pos, float w, float h, string[] images)
    {
        modelOffset = pos;
        Width = w;
        Height = h;

        for (int i = 0; i < images.Length; i++) {
            // Panel i starts at Y 59 - i*h, so with h 8 the twelfth panel sits at -29.
            ImagePanel panel = new ImagePanel(new Vector3(0, headY - i * h, 0), w, h, images[i], 1, 0);
            panel.tag = i;
            panels.Add(panel);
        }

        state = new ObteVia.IdleState(this);

    }

    public void StartSlot(int stopNum)
    {
        this.stopNum = stopNum;
        // accel is drawn from 0.02 up to, but not including, 0.04.
        accel = 0.02f + (float)random.NextDouble() * 0.02f;

        state = new ObteVia.SlotDrumState.StartingState(this);
    }

    // 指定した番号のパネルを取得する
    public ImagePanel GetPanel(int num)
    {
        return panels[num];
    }
    
    void BringToHead(ImagePanel last)
    {
        last.modelOffset.Y = headY;
        panels.Remove(last);
        panels.Insert(0, last);
    }

    public void Layout()
    {
        panels.Sort((x, y) => y.Position.Y.CompareTo(x.Position.Y));

        panels[0].modelOffset.Y -= speed;
        for (int i = 1; i < panels.Count; i++) {
            panels[i].modelOffset.Y = panels[0].Position.Y - i * Height;
        }

        ImagePanel last = panels[panels.Count - 1];
        // With 12 panels of height 8, the bottom panel wraps to headY once it falls below 59-96 =
        // -37.
        if (last.modelOffset.Y < headY - panels.Count * Height) {
            last.modelOffset.Y = headY;
        }

    }

    public override void Update()
    {
        Layout();
        if (state != null) {
            state.Update();
        }
    }

    public override void Render(GraphicsContext graphics, GameShaderProgram program)
    {
        Matrix4 world = Matrix4.Translation(modelOffset);
        // Draws only list positions 1 to 4, so a drum needs at least five panels.
        for (int i = 1; i < 5; i++) {
            panels[i].World = World * world;
            panels[i].Render(graphics, program);
        }
    }

}
