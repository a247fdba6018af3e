/*
 * Keeps the cut-in camera's render texture at a fixed size, RenderTextureWidth wide and
 * HeightRatio times that high. It checks the size each time the camera is enabled and releases the
 * texture on destroy.
 */
using UnityEngine;

public class AcCutinPlayerCamera : AcPlayerCameraBase
{
	private readonly float HeightRatio = 0.2f;

	private readonly int RenderTextureWidth = 512;

	public RenderTexture RenderTexture
	{
		get
		{
			if (base.cam != null)
			{
				return base.cam.targetTexture;
			}
			return null;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		this.TryUpdateRenderTexture();
	}

	public void TryUpdateRenderTexture()
	{
		int num = this.RenderTextureWidth;
		// 512 × 0.2 = 102.4, truncated to 102. A texture that is not 512×102 is released and
		// replaced by a new one of that size that keeps the old depth, format, wrap mode and
		// filter mode.
		int num2 = (int)((float)num * this.HeightRatio);
		if (base.cam.targetTexture.width != num || base.cam.targetTexture.height != num2)
		{
			RenderTexture targetTexture = base.cam.targetTexture;
			int depth = targetTexture.depth;
			RenderTextureFormat format = targetTexture.format;
			TextureWrapMode wrapMode = targetTexture.wrapMode;
			FilterMode filterMode = targetTexture.filterMode;
			targetTexture.Release();
			base.cam.targetTexture = null;
			RenderTexture renderTexture = new RenderTexture(num, num2, depth, format)
			{
				wrapMode = wrapMode,
				filterMode = filterMode
			};
			renderTexture.Create();
			base.cam.targetTexture = renderTexture;
		}
	}

	private void OnDestroy()
	{
		if (base.cam.targetTexture != null)
		{
			base.cam.targetTexture.Release();
			base.cam.targetTexture = null;
		}
	}
}
