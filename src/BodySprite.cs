/*
 * Couples a Jitter rigid body with a loaded model so one object both simulates and draws.
 * Subclasses call InitBody and InitModel in their constructors. Each Render copies the body's
 * position and orientation into the model's world matrix before drawing. Update, OnShown and
 * OnHidden are empty hooks for subclasses, and every subclass draws from the one shared static
 * random.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;

using Sce.PlayStation.HighLevel.Model;

using Jitter;
using Jitter.LinearMath;
using Jitter.Collision;
using Jitter.Collision.Shapes;
using Jitter.Dynamics;

public class BodySprite
{
    static protected Random random = new Random();

    public BasicModel model;
    public RigidBody body;


    public bool isDead;

    public int tag;

    //　モデル
    public Vector3 modelScale = Vector3.One;
    public Vector3 modelOffset = Vector3.Zero;

    protected bool enableAnimation = false;
    
    public BodySprite()
    {
        
    }

    /// <summary>
    /// Scale is applied equally on all three axes; the callers here pass 0.438.
    /// </summary>
    protected void InitModel(string fileName, float scale = 0.438f)
    {
        // モデル
        model = App.modelFactory.Get(fileName);
        modelScale = new Vector3(scale, scale, scale);  
    }

    /// <summary>
    /// A null shape keeps any existing body. The body, new or kept, is then reset to identity
    /// orientation, the given position, active, non-static and zero velocity.
    /// </summary>
    public virtual void InitBody(Shape shape, JVector position)
    {
        if(shape != null){
            body = new RigidBody(shape);
        }

        if(body != null){
            body.Orientation = JMatrix.Identity;
            body.Position = position;
            body.IsActive = true;
            body.IsStatic = false;

            // 速度ゼロ化
            body.AngularVelocity = JVector.Zero;
            body.LinearVelocity = JVector.Zero;
        }
    }

    // Render
    public virtual void Render(GraphicsContext graphics, GameShaderProgram program)
    {
        if (model == null) {
            return;
        }

        UpdateModel();
        model.Draw(graphics, program);
    }

    /// <summary>
    /// Needs model to be set. It rewinds to motion 0 at time 0 and steps 0.01 so the first pose is
    /// applied at once.
    /// </summary>
    public void SetAnimationEnable(bool flag = true)
    {
        enableAnimation = flag;

        model.SetCurrentMotion(0, 0);
        model.Animate(0.01f);
    }

    public virtual void Dispose()
    {
        // Dispose
        model.Dispose();
    }

    protected void UpdateModel()
    {
        Matrix4 world = GetWorldMatrix();

        model.SetWorldMatrix(ref world);
        model.Update();

        // アニメ
        if (enableAnimation && App.isGamePause == false) {
            float speed = Math.Max(Math.Min(App.currentFps, 80), 20);
            model.Animate(1 / speed);
        }
    }

    protected virtual Matrix4 GetWorldMatrix()
    {
        Vector3   pos = body.Position.ToVector3();

        // モデルオフセット
        Matrix4 modelOffsetMat = Matrix4.Translation(modelOffset);

        // 位置
        Matrix4 transMat    = Matrix4.Translation(pos);

        // 回転
        Matrix4 rotateMat   = body.Orientation.ToMatrix4();

        // モデルスケーリング
        Matrix4 scale = Matrix4.Scale(modelScale);

        // Matrixを合成
        return transMat * rotateMat * modelOffsetMat * scale;
    }
    
    public virtual void Update()
    {
        
    }

    public virtual void OnHidden()
    {

    }

    public virtual void OnShown()
    {
        
    }
}
