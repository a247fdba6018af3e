/*
 * Drives one colour property of a material: SetMaterial binds the material, picks the property,
 * caches its shader ID and records the starting colour, after which SetColor, SetLerpColor and
 * RevertColor write through that ID. Binding from a Renderer either takes a per-renderer copy,
 * which the controller then owns, or the shared material, whose change shows on every renderer
 * using it. Disposal writes the recorded colour back and destroys the material only when it is an
 * owned copy. Until a successful SetMaterial, or after a failed one, the setters do nothing.
 */
using UnityEngine;

public class AcMaterialColorController : LcDisposable
{
    public Renderer RendererLink;
    public Material MaterialLink;
    public Color DefaultColor;
    public string ColorName;
    /// <summary>
    /// Shader ID of ColorName, valid only after a successful SetMaterial.
    /// </summary>
    private int ColorID;

    public bool IsCopyMaterial;
    public bool IsDefaultColor;

    protected override void _onDisposeManaged()
    {
        if (MaterialLink != null)
        {
            // もとの色に設定
            this.SetColor(this.DefaultColor);

            // コピーマテリアルの破棄
            if (this.IsCopyMaterial && MaterialLink != null)
            {
                // Only copies created for this controller are destroyed; a shared material is left
                // intact after its colour is restored.
                Object.DestroyImmediate(MaterialLink);
            }

            MaterialLink = null;
            RendererLink = null;
        }

        base._onDisposeManaged();
    }

    public bool SetMaterial(Renderer aRenderer, bool aIsCopyMaterial, string aTargetPropertyName = "_Color")
    {
        this.RendererLink = aRenderer;

        // materialへのアクセスで破棄予定のコピーマテリアルが生成される
        if (aIsCopyMaterial)
        {
            var mat = aRenderer.material;

            if (!this.SetMaterial(mat, aIsCopyMaterial: true, aTargetPropertyName: aTargetPropertyName))
            {
                // The copy made by reading renderer.material is destroyed when it lacks the
                // property, so a failed bind leaves no owned material behind.
                Object.DestroyImmediate(mat);
                return false;
            }
            else
            {
                return true;
            }
        }

        // sharedMaterialへのアクセスではコピーが生成されない
        return this.SetMaterial(aRenderer.sharedMaterial, aIsCopyMaterial: false, aTargetPropertyName: aTargetPropertyName);
    }

    public bool SetMaterial(Material aMat, bool aIsCopyMaterial = false, string aTargetPropertyName = "_Color")
    {
        if (aMat == null)
        {
            return false;
        }

        this.MaterialLink = aMat;
        this.IsCopyMaterial = aIsCopyMaterial;

        //色の名前指定があったらその値を使う
        if (!string.IsNullOrEmpty(aTargetPropertyName))
        {
            if (this.MaterialLink.HasProperty(aTargetPropertyName))
            {
                this.ColorName = aTargetPropertyName;
            }
            else
            {
                this.MaterialLink = null;
                return false;
            }
        }
        //存在する方の色を使う
        else
        {
            if (this.MaterialLink.HasProperty("_Color"))
            {
                this.ColorName = "_Color";
            }
            else if (this.MaterialLink.HasProperty("_Tint"))
            {
                this.ColorName = "_Tint";
            }
            else
            {
                this.MaterialLink = null;
                return false;
            }
        }

        this.ColorID = Shader.PropertyToID(this.ColorName);

        // This starting colour is what RevertColor and disposal restore.
        this.DefaultColor = aMat.GetColor(ColorID);
        this.IsDefaultColor = true;

        return true;
    }

    public void SetColor(Color aColor)
    {
        if (this.MaterialLink == null)
        {
            return;
        }

        this.MaterialLink.SetColor(this.ColorID, aColor);
    }

    public void RevertColor()
    {
        if (this.MaterialLink == null)
        {
            return;
        }

        this.MaterialLink.SetColor(this.ColorID, this.DefaultColor);

        this.IsDefaultColor = true;
    }

    public void SetLerpColor(float aRatio, Color aColor, bool aIsForward = true)
    {
        // Forward goes from the default colour at ratio 0 to aColor at 1, reverse the other way;
        // e.g. default white, aColor red, ratio 0.25 forward gives (1, 0.75, 0.75).
        this.SetColor(!aIsForward ?
            Color.Lerp(aColor, this.DefaultColor, aRatio) :
            Color.Lerp(this.DefaultColor, aColor, aRatio));

        this.IsDefaultColor = false;
    }

    public void SetRenderer(Renderer aR)
    {
        this.RendererLink = aR;
    }

    public Color GetColor()
    {
        if (MaterialLink == null)
        {
            // Color.clear signals that no material is bound.
            return Color.clear;
        }

        return MaterialLink.GetColor(this.ColorID);
    }
}
