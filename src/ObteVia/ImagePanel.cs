/*
 * Draws a textured rectangle in 3D as a four-vertex triangle strip, with vertex streams for
 * position, texture coordinates and per-vertex color whose alpha sets transparency. Init loads the
 * texture and builds the vertex buffer that SetSize, SetTexCoords and SetAlpha fill, so Init must
 * run before those or Render. Each Update advances only the head of a queue of AnimationState
 * objects that change position, alpha or size, and counts down an optional frame lifetime.
 * OnHidden disposes the buffer and restores defaults.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using ObteVia;
using Jitter.LinearMath;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ImagePanel : BodySprite
{
    /// <summary>
    /// Multiplied ahead of the translation and scale built from modelOffset and modelScale;
    /// OnHidden sets it back to identity.
    /// </summary>
    public Matrix4 World = Matrix4.Identity;
    private List<AnimationState> animations = new List<AnimationState>();
    private Texture2D texture;
    private VertexBuffer vertexBuffer;
    private string file;
    public float alpha = 1.0f;
    public float width;
    public float height;
    public int lifeSpan;
    public bool enableOrtho = false;
    public bool enableDepthTest = true;
    public Vector3 Position
    {
        get { return modelOffset; }
        set { modelOffset = value; }
    }

    /// <summary>
    /// Sets only the position; texture and vertex buffer stay null until Init is called.
    /// </summary>
    public ImagePanel(JVector pos)
    {
        modelOffset = pos.ToVector3 ();
    }
    public ImagePanel(Vector3 pos, float width, string fileAddr, float alpha = 1.0f, int lifeSpan = 0)
    {
        Init(pos, width, fileAddr, alpha, lifeSpan);
    }
    public ImagePanel(Vector3 pos, float width, float height, string fileAddr, float alpha = 1.0f, int lifeSpan = 0)
    {
        Init(pos, width, height, fileAddr, alpha, lifeSpan);
    }
    /// <summary>
    /// Disposes the vertex buffer, so the panel needs Init again before it can be drawn.
    /// </summary>
    public override void OnHidden()
    {
        base.OnHidden();
        World = Matrix4.Identity;
        texture = null;
        alpha = 1.0f;
        lifeSpan = 0;
        if (vertexBuffer != null) vertexBuffer.Dispose();
        vertexBuffer = null;
        enableDepthTest = true;
        width = 0;
        height = 0;
        modelScale = Vector3.One;
		modelOffset = Vector3.Zero;
        animations.Clear();
    }
    //WIDTH::ビルボードの幅を正規化デバイス座標系で指定
    public void Init(Vector3 pos, float width, string fileAddr, float alpha, int lifeSpan)
    {
        texture = App.textureFactory.Get(fileAddr);
        // Height keeps the texture's aspect ratio: a 256 by 128 texture at width 0.5 gives scale
        // 0.5 / 256 and height 0.25.
        var scale = width / texture.Width;
        var height = texture.Height * scale;
        // Null skips a second texture lookup, since the texture is already loaded.
        Init(pos, width, height, null, alpha, lifeSpan);
    }
    public void Init(Vector3 pos, float width, float height, string fileAddr, float alpha, int lifeSpan)
    {
        file = fileAddr;

        if (fileAddr != null)
        {
            texture = App.textureFactory.Get(fileAddr);
        }

        this.lifeSpan = lifeSpan;
        this.width = width;
        this.height = height;
        modelOffset = pos;
        modelScale = new Vector3(1.0f, 1.0f, 1.0f);
        var indices = new ushort[] { 0, 1, 2, 3 };

        if (vertexBuffer != null) vertexBuffer.Dispose();
        // Stream 0 holds positions, stream 1 texture coordinates and stream 2 RGBA colors,
        // matching the indices that SetSize, SetTexCoords and SetAlpha write.
        vertexBuffer = new VertexBuffer(4, indices.Length,
            VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4);
        vertexBuffer.SetIndices(indices);

        SetSize(new Vector2(width, height));
        SetTexCoords();
        SetAlpha(alpha);
    }

    public void SetTexCoords()
    {
        // Corners run top-left, bottom-left, top-right, bottom-right, the same order as the
        // positions in SetSize.
        var textureCoord = new float[]
            {
                0.0f,0.0f,
                0.0f,1.0f,
                1.0f, 0.0f,
                1.0f, 1.0f
            };
        vertexBuffer.SetVertices(1, textureCoord);
    }

    //BillboardSpriteのサイズ設定
    public void SetSize(Vector2 size)
    {
        width = size.X;
        height = size.Y;
        // The quad is centered on the local origin, so Position marks its center: size (2, 1) puts
        // corners at x = ±1, y = ±0.5.
        var half_width = size.X / 2;
        var half_height = size.Y / 2;

        // In this order the strip's triangles (0,1,2) and (1,2,3) together cover the rectangle.
        Vector3[] vertices =
            {
                new Vector3(-half_width, half_height, 0.0f),
                new Vector3(-half_width, -half_height, 0.0f),
                new Vector3(half_width, half_height, 0.0f),
                new Vector3(half_width, -half_height, 0.0f)
            };
        vertexBuffer.SetVertices(0, vertices);
    }
    public void SetAlpha(float alpha)
    {
        this.alpha = alpha;
        // Four white RGBA colors; each vertex's alpha sits at index 3, 7, 11 or 15.
        var defaultColor = new float[] { 1.0f, 1.0f, 1.0f, 0.0f, 1.0f, 1.0f, 1.0f, 0.0f, 1.0f, 1.0f, 1.0f, 0.0f, 1.0f, 1.0f, 1.0f, 0.0f };
        defaultColor[3] = alpha;
        defaultColor[7] = alpha;
        defaultColor[11] = alpha;
        defaultColor[15] = alpha;
        vertexBuffer.SetVertices(2, defaultColor);
    }
    override public void Update()
    {
        if (animations != null && animations.Count > 0)
        {
            // The head animation is removed on the frame it ends, so the next one starts on the
            // following Update.
            animations[0].Update();
            if (animations[0].stateEnd)
            {
                animations.RemoveAt(0);
            }
        }

        // Zero skips the countdown; lifeSpan 3 marks the panel dead on the third Update.
        if (lifeSpan > 0)
        {
            lifeSpan--;
            if (lifeSpan == 0)
            {
                isDead = true;
            }
        }
    }
    override protected Matrix4 GetWorldMatrix()
    {
        var worldTranslation = Matrix4.Translation(modelOffset);
        var worldScale = Matrix4.Scale(modelScale);
        return World * worldTranslation * worldScale;
    }
    public override void Render(GraphicsContext graphics, GameShaderProgram program)
    {
        program.SetSpriteShader(graphics);
        // Saved so depth testing can be restored after this panel's own setting.
        var preEnableMode = graphics.GetEnableMode();
        graphics.Enable(EnableMode.DepthTest, this.enableDepthTest);

        program.SetSpriteWorld(GetWorldMatrix(), this.enableOrtho);
        graphics.SetTexture(0, texture);

        graphics.SetVertexBuffer(0, vertexBuffer);

        graphics.DrawArrays(DrawMode.TriangleStrip, 0, vertexBuffer.VertexCount);
        // Face culling is left enabled after the draw whatever it was before; only depth testing
        // goes back to its saved state.
        graphics.Enable(EnableMode.CullFace, true);
        graphics.Enable(EnableMode.DepthTest, preEnableMode.HasFlag(EnableMode.DepthTest));
    }
    public void AddAnimation(AnimationState state)
    {
        animations.Add(state);
    }
}

namespace ObteVia
{
    #region Animation System
    public class AnimationState
    {
        public int animationFrame;
        public ImagePanel owner;
        public AnimationState(ImagePanel owner, int animationFrame)
        {
            this.owner = owner;
            this.animationFrame = animationFrame;
            // A frame count of zero or less marks the state ended from construction.
            if (animationFrame <= 0) stateEnd = true;
        }
        public bool stateEnd = false;
        private bool stateStart = true;
        virtual public void Update()
        {
            // StateStart runs before the first decrement, so subclasses divide by the full frame
            // count.
            if (stateStart)
            {
                StateStart();
                stateStart = false;
            }
            animationFrame--;
            if (animationFrame == 0)
            {
                stateEnd = true;
            }
        }
        virtual public void StateStart()
        {
        }
    }
    public class MoveIAnimation : AnimationState
    {
        Vector3 movingDelta;
        Vector3 destinationPos;
        public MoveIAnimation(ImagePanel owner, Vector3 destinationPos, int animationFrame)
            : base(owner, animationFrame)
        {
            this.destinationPos = destinationPos;
        }
        override public void StateStart()
        {
            // Example: (0,0,0) to (10,0,0) over 10 frames gives 1 per frame; the step is applied
            // after base.Update even on the last frame, so ten steps land on the destination.
            movingDelta = (destinationPos - owner.Position) / animationFrame;
        }
        override public void Update()
        {
            // base.Update runs StateStart on the first call, so movingDelta is set before the first
            // step.
            base.Update();
            owner.Position += movingDelta;
        }
    }
    public class FadeAnimation : AnimationState
    {
        float fadingDelta;
        float destinationAlpha;
        public FadeAnimation(ImagePanel owner, float destinationAlpha, int animationFrame)
            : base(owner, animationFrame)
        {
            this.destinationAlpha = destinationAlpha;
        }
        override public void StateStart()
        {
            // Example: alpha 1 to 0 over 4 frames gives -0.25 per frame, reaching 0 on the fourth
            // Update.
            fadingDelta = (destinationAlpha - owner.alpha) / animationFrame;
        }
        override public void Update()
        {
            base.Update();
            owner.SetAlpha(owner.alpha + fadingDelta);
        }
    }
    public class PopDialogAnimation : AnimationState
    {
        Vector3 destinationPos;
        Vector3 startPos;
        Vector3 movingDelta;
        Vector2 spreadDelta;
        public PopDialogAnimation(ImagePanel owner, Vector3 startPos, Vector3 destinationPos, int animationFrame)
            : base(owner, animationFrame)
        {
            this.destinationPos = destinationPos;
            this.startPos = startPos;
        }
        override public void StateStart()
        {
            // The full size is read as the per-frame growth before it is collapsed to zero: width
            // 2 over 4 frames grows by 0.5 per frame back to 2.
            movingDelta = (destinationPos - startPos) / animationFrame;
            spreadDelta = new Vector2(owner.width / animationFrame, owner.height / animationFrame);
            // Only the fields are zeroed; the buffer changes on the SetSize in the same Update, so
            // the first drawn size is one step.
            owner.height = 0;
            owner.width = 0;
            owner.Position = startPos;
        }
        override public void Update()
        {
            base.Update();
            owner.Position += movingDelta;
            owner.SetSize(new Vector2(owner.width + spreadDelta.X, owner.height + spreadDelta.Y));
        }
    }
    public class FireWorkAnimation : AnimationState
    {
        const float destinationAlpha = 0;
        public Vector2 spreadDelta;
        float fadingDelta;
        public FireWorkAnimation(ImagePanel owner, int animationFrame)
            : base(owner, animationFrame)
        {
        }
        override public void StateStart()
        {
            // Fades toward alpha 0 while growing by the starting size spread over the frames,
            // ending at twice the size: width 1 over 5 frames adds 0.2 per frame to reach 2.
            fadingDelta = (destinationAlpha - owner.alpha) / animationFrame;
            spreadDelta = new Vector2(owner.width / animationFrame, owner.height / animationFrame);
        }
        override public void Update()
        {
            base.Update();
            owner.SetAlpha(owner.alpha + fadingDelta);
            owner.SetSize(new Vector2(owner.width + spreadDelta.X, owner.height + spreadDelta.Y));
        }
    }
    #endregion
}
