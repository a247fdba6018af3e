/*
 * Picks the bloom or non-bloom colour parameters from the quality level and returns team colours
 * and scales from the picked set. CurrentColorParam stays null until OnQualityLevelChanged or
 * ForceUpdate runs, so SetupParam alone leaves every accessor at its fallback. After each switch,
 * the optional callback receives the new level.
 */
using  UnityEngine;
using UnityEngine.Rendering;
public class AcMaterialColorControlBloomNonBloom:LcDisposable, AcConfigParam.IEventReceiver
{
	/// <summary>
	/// Called after CurrentColorParam has been switched, so it can read the new values.
	/// </summary>
	System.Action<int>				m_cbQualityLevelChange			= null;
	public AcStageLandFxKeyColorParam	ColorParamBloomLink				= null;
	public AcStageLandFxKeyColorParam	ColorParamNonBloomLink			= null;
	public AcStageLandFxKeyColorParam	CurrentColorParam				= null;

	public void
	SetupParam( AcStageLandFxKeyColorParam	aColorParamBloomLink, AcStageLandFxKeyColorParam aColorParamNonBloomLink, System.Action<int> aCbQualityLevelChange )
	{
		this.ColorParamBloomLink				= aColorParamBloomLink;
		this.ColorParamNonBloomLink				= aColorParamNonBloomLink;
		
		this.m_cbQualityLevelChange				= aCbQualityLevelChange;
	}

    //----
    //Accessor
    //----
	public Color
	GetMainColor( EGroupId aGroupId )
	{
		// Returns white before any quality level has been applied.
		if( CurrentColorParam == null )
		{
			return Color.white;
		}

		// Blue and Red get their team colours; any other group gets the initial colour.
		if( aGroupId == EGroupId.Blue )
		{
			return CurrentColorParam.MainColorBlue;
		}
		else if( aGroupId == EGroupId.Red )
		{
			return CurrentColorParam.MainColorRed;
		}
		else
		{
			return CurrentColorParam.InitMainColor;
		}
	}

	public Color
	GetAddColor( EGroupId aGroupId )
	{
		if( CurrentColorParam == null )
		{
			return Color.white;
		}

		if( aGroupId == EGroupId.Blue )
		{
			return CurrentColorParam.AddColorBlue;
		}
		else if( aGroupId == EGroupId.Red )
		{
			return CurrentColorParam.AddColorRed;
		}
		else
		{
			return CurrentColorParam.InitAddColor;
		}
	}

	public float
	GetMainColorScale( EGroupId aGroupId )
	{
		// Returns 0 before any quality level has been applied.
		if( CurrentColorParam == null )
		{
			return 0.0f;
		}

		// Both teams share one scale; only other groups use the initial scale.
		if( aGroupId == EGroupId.Blue || aGroupId == EGroupId.Red )
		{
			return CurrentColorParam.ColorScale;
		}
		else
		{
			return CurrentColorParam.InitMainColorScale;
		}
	}
	
	public float
	GetAddColorScale( EGroupId aGroupId )
	{
		if( CurrentColorParam == null )
		{
			return 0.0f;
		}
		
		if( aGroupId == EGroupId.Blue || aGroupId == EGroupId.Red )
		{
			return CurrentColorParam.AddColorScale;
		}
		else
		{
			return CurrentColorParam.InitAddColorScale;
		}
	}
    //----
    //Interface AcConfigParam.IEventReceiver
    //----
    public void
	ForceUpdate()
    {
		// Applies the current configured level as if it had just changed.
		OnQualityLevelChanged( AcConfigParam.QualityLevel );
	}
    public void
	OnQualityLevelChanged( int aLevel )
    {
		// Any level at or above ENABLE_BLOOM uses the bloom parameters.
		if( aLevel >= AcConfigQualityLevelDefine.ENABLE_BLOOM )
		{
			//レベル高の場合
			this.CurrentColorParam	= this.ColorParamBloomLink;
		}
		else
		{
			this.CurrentColorParam	= this.ColorParamNonBloomLink;	//ブルーム無し
		}

		if( this.m_cbQualityLevelChange != null )
		{
			this.m_cbQualityLevelChange.Invoke( aLevel );
		}
    }
	#region override method
	protected override void
	_onDisposeManaged()
	{
		ColorParamBloomLink		= null;
		ColorParamNonBloomLink	= null;

		base._onDisposeManaged();
	}
	#endregion//override method
}
