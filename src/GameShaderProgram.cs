/*
 * Wraps a BasicProgram for lit, fogged models and a sprite ShaderProgram, with both fed from one
 * shared Camera. The constructor loads both shaders, binds the sprite matrix uniform and pushes
 * the camera and one directional light into the basic program. Callers set render state with
 * SetDrawMode, switch to sprites with SetSpriteShader, then upload each sprite's matrix with
 * SetSpriteWorld. Camera changes reach the basic program only when UpdateCamera runs.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

public class GameShaderProgram
{
	BasicProgram basicProgram;
	ShaderProgram spriteShader;
	public Camera camera;
	
	/// <summary>
	/// Lets an instance be passed wherever a BasicProgram is expected, yielding the wrapped
	/// program.
	/// </summary>
	public static implicit operator BasicProgram(GameShaderProgram program) {
		return program.basicProgram;
	}
	
	public GameShaderProgram(GraphicsContext graphics, Boolean lowMode = false)
	{
		camera = new Camera(graphics);
		
		basicProgram = new BasicProgram(Language.name("/Application/shaders/BasicOriginal.cgx"), null, null);
		spriteShader = new ShaderProgram(Language.name("/Application/shaders/Sprite.cgx"));
		
		// SetSpriteWorld writes to index 0, so both must use the same index.
		spriteShader.SetUniformBinding(0, "u_WorldMatrix");
		
		UpdateCamera();
		
		// basic shader params
		float dirPower = 1.1f;
		float lightPower = 1.5f;
		float metalPower = 0.1f;
		SetLightParameters(dirPower, lightPower, metalPower);
		
		basicProgram.Parameters.Enable(BasicEnableMode.Lighting, true);
		basicProgram.Parameters.Enable(BasicEnableMode.Fog, true);
	}
	
	public void SetSpriteShader(GraphicsContext graphics) {
		// The shader is switched, and culling turned off, only when the shader changes;
		// SetDrawMode turns culling back on.
		if (graphics.GetShaderProgram() != spriteShader) {
			graphics.SetShaderProgram(spriteShader);
			graphics.Enable(EnableMode.CullFace, false);
		}
	}
	
	public void SetSpriteWorld(Matrix4 worldMatrix, Boolean ortho = false) {
		Matrix4 projectionMatrix;
		Matrix4 viewMatrix;
		if (ortho) {
			projectionMatrix = camera.GetOrthoMatrix();
			viewMatrix = camera.GetOrthoViewMatrix();
		} else {
			projectionMatrix = camera.GetProjectionMatrix();
			viewMatrix = camera.GetViewMatrix();
		}
		// The world matrix is rightmost, so it applies to vertices first, then view, then
		// projection.
		Matrix4 matrix = projectionMatrix * viewMatrix * worldMatrix;
		spriteShader.SetUniformValue(0, ref matrix);
	}
	
	public void UpdateCamera()
	{
		var viewMatrix = camera.GetViewMatrix();
		var projectionMatrix = camera.GetProjectionMatrix();
		
		basicProgram.Parameters.SetViewMatrix(ref viewMatrix);
		basicProgram.Parameters.SetProjectionMatrix(ref projectionMatrix);
	}
	
	public void SetLightParameters(float dirPower = 1.3f, float lightPower = 1.1f, float metalPower = 0.1f)
	{
		// Normalising (0.5, -0.5, -0.5) gives about (0.577, -0.577, -0.577).
		var lightDirection = new Vector3(0.5f, -0.5f, -0.5f).Normalize();
		var lightDiffuse = new Vector3(dirPower, dirPower, dirPower);
		var lightAmbient = new Vector3(lightPower, lightPower, lightPower);
		var lightSpecular = new Vector3(metalPower, metalPower, metalPower);
		
		basicProgram.Parameters.SetLightAmbient(ref lightAmbient);
		basicProgram.Parameters.SetLightCount(1);
		basicProgram.Parameters.SetLightDirection(0, ref lightDirection);
		basicProgram.Parameters.SetLightDiffuse(0, ref lightDiffuse);
		basicProgram.Parameters.SetLightSpecular(0, ref lightSpecular);
	}
	
	public void SetDrawMode(GraphicsContext graphics)
	{
		graphics.Enable(EnableMode.CullFace, true);
		
		graphics.SetCullFace(CullFaceMode.Front, CullFaceDirection.Cw);
		
		graphics.Enable(EnableMode.DepthTest, true);
		
		graphics.Enable(EnableMode.Dither, false);
		graphics.Enable(EnableMode.ScissorTest, false);
		graphics.Enable(EnableMode.StencilTest, false);
		
		graphics.Enable(EnableMode.Blend, true);
		
		// Standard alpha blending: result = src × srcAlpha + dst × (1 − srcAlpha).
		graphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);
	}
}
