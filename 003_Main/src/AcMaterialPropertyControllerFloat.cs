/*
 * Binds one float property of a material, records its starting value and writes new, lerped or
 * restored values through a cached shader ID. A property name is required, with no fallback name.
 * Disposal writes the recorded value back and destroys the material only when IsCopyMaterial is
 * set.
 */
using UnityEngine;

public class AcMaterialPropertyControllerFloat : LcDisposable
{
    public Renderer RendererLink;
    public Material MaterialLink;
    public float DefaultValue;
    public string PropertyName;
    private int PropertyID;

    public bool IsCopyMaterial;

    protected override void _onDisposeManaged()
    {
        if (MaterialLink != null)
        {
            // もとの値に設定
            this.SetValue(this.DefaultValue);

            // コピーマテリアルの破棄
            if (this.IsCopyMaterial && MaterialLink != null)
            {
                // Only a material flagged as a copy is destroyed.
                Object.DestroyImmediate(MaterialLink);
            }

            MaterialLink = null;
            RendererLink = null;
        }

        base._onDisposeManaged();
    }

    public bool SetMaterial(Renderer aRenderer, bool aIsCopyMaterial, string aTargetPropertyName)
    {
        this.RendererLink = aRenderer;

        // materialへのアクセスで破棄予定のコピーマテリアルが生成される
        if (aIsCopyMaterial)
        {
            var mat = aRenderer.material;

            if (!this.SetMaterial(mat, aIsCopyMaterial: true, aTargetPropertyName: aTargetPropertyName))
            {
                // The copy made by reading renderer.material is destroyed when the property is
                // missing.
                Object.DestroyImmediate(mat);
                return false;
            }
            else
            {
                return true;
            }
        }

        return this.SetMaterial(aRenderer.material, aIsCopyMaterial: false, aTargetPropertyName: aTargetPropertyName);
    }

    public bool SetMaterial(Material aMat, bool aIsCopyMaterial, string aTargetPropertyName)
    {
        this.MaterialLink = aMat;
        this.IsCopyMaterial = aIsCopyMaterial;

        //プロパティ名指定があったらその値を使う
        if (!string.IsNullOrEmpty(aTargetPropertyName))
        {
            if (this.MaterialLink.HasProperty(aTargetPropertyName))
            {
                this.PropertyName = aTargetPropertyName;
                this.PropertyID = Shader.PropertyToID(this.PropertyName);
            }
            else
            {
                this.MaterialLink = null;
                return false;
            }
        }
        else
        {
            // A null or empty name fails the bind outright.
            return false;
        }

        // This value is what RevertValue and disposal restore, unless SetDefaultValue replaces it.
        this.DefaultValue = aMat.GetFloat(this.PropertyName);

        return true;
    }

    public void SetValue(float aValue)
    {
        if (this.MaterialLink == null)
        {
            return;
        }

        this.MaterialLink.SetFloat(this.PropertyID, aValue);
    }

    public void RevertValue()
    {
        this.SetValue(this.DefaultValue);
    }

    public void SetLerpValue(float aRatio, float aValue, bool aIsForward)
    {
        // Forward runs from the default at ratio 0 to aValue at 1; default 0, aValue 10, ratio 0.3
        // gives 3 forward and 7 in reverse.
        this.SetValue(!aIsForward ?
            Mathf.Lerp(aValue, this.DefaultValue, aRatio) :
            Mathf.Lerp(this.DefaultValue, aValue, aRatio));
    }

    public void SetDefaultValue (float aValue)
    {
        // Changes only what later reverts restore; the material is not touched until SetValue or
        // RevertValue.
        this.DefaultValue = aValue;
    }

    public void SetRenderer(Renderer aR)
    {
        this.RendererLink = aR;
    }
}
