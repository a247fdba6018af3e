/*
 * Helpers for the battle GUI. The skill-range calls act on the owner player's overlay, and each
 * does nothing unless the battle is running and an owner exists. The material helpers walk a
 * GameObject's renderers and, for each material whose name passes optional filters, append a
 * holder of colour and scale controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AcBattleGuiUtility {

	public static void
	OpenSkillRangeOwner(int id, AcSkillParamGrowth aSkill)
	{
		if (AcBattleUtility.IsBattleRunning() == false)
		{
			return;
		}

		AcBattlePlayer	ownerPly	= AcBattlePlayerManager.GetBattlePlayerOwner();
		if (ownerPly == null)
		{
			return;
		}

		ownerPly.GuiSkillRange.Open(id, aSkill);
	}
	public static void
	OpenSkillRangeOwner(int id, int area_type, float area_range, float area_param2, float area_param3)
	{
		if (AcBattleUtility.IsBattleRunning() == false)
		{
			return;
		}

		AcBattlePlayer ownerPly = AcBattlePlayerManager.GetBattlePlayerOwner();
		if (ownerPly == null)
		{
			return;
		}

		ownerPly.GuiSkillRange.Open(id, area_type, area_range, area_param2, area_param3);
	}
	public static void
	OpenSkillRangeCircleOwner(int id, float range, Vector3 positionInUICoordinate)
	{
		if (AcBattleUtility.IsBattleRunning() == false)
		{
			return;
		}

		AcBattlePlayer ownerPly = AcBattlePlayerManager.GetBattlePlayerOwner();
		if (ownerPly == null)
		{
			return;
		}

		ownerPly.GuiSkillRange.OpenCircle(id, range, positionInUICoordinate);
	}
	public static void
	CloseSkillRangeOwner(int id, bool allowGameEnded = false)
	{
		// allowGameEnded lets the overlay be closed after the battle has stopped running.
		if (allowGameEnded == false)
		{
			if (AcBattleUtility.IsBattleRunning() == false)
			{
				return;
			}
		}

		AcBattlePlayer ownerPly = AcBattlePlayerManager.GetBattlePlayerOwner();
		if (ownerPly == null)
		{
			return;
		}

		ownerPly.GuiSkillRange.Close(id);
	}

	/// <summary>
	/// カラーコントローラー マテリアルに加算カラー加算カラースケール
	/// </summary>
	public static void
	SetMaterialControlColorScaleAddColorScale( GameObject aGo , string aTargetMaterialNameInclude , string aTargetMaterialNamePrefix , string aTargetMaterialNameSurfix , ref List<AcMaterialControllerHolderMainScaleAddScale> aMatctrlColorList )
	{
		if( aGo == null )
		{
			return;
		}

		// Passing true includes renderers on inactive children.
		Renderer[]	rnd	= aGo.GetComponentsInChildren<Renderer>( true );
		if( LcUtility.IsNullOrEmptyArray( rnd ) == true )
		{
			return;
		}

		for( int i = 0 ; i < rnd.Length ; i ++ )
		{
			Renderer	rndLink	= rnd[ i ];
			// Renderer.materials returns this renderer's own material instances, so the
			// controllers change only this renderer.
			Material[]	mats	= rndLink.materials;
			if( LcUtility.IsNullOrEmptyArray( mats ) == true )
			{
				continue;
			}

			for( int j = 0 ; j < mats.Length ; j ++ )
			{
				Material	mat	= mats[ j ];
				SetMaterialControlColorScaleAddColorScale( rndLink , mat , aTargetMaterialNameInclude , aTargetMaterialNamePrefix , aTargetMaterialNameSurfix , ref aMatctrlColorList );
			}
		}
	}

	public static void
	SetMaterialControlColorScaleAddColorScale( Renderer aRenderer , Material aMat , string aTargetMaterialNameInclude , string aTargetMaterialNamePrefix , string aTargetMaterialNameSurfix , ref List<AcMaterialControllerHolderMainScaleAddScale> aMatctrlColorList )
	{
		// Each filter is skipped when empty, and every non-empty filter must match. For example,
		// include "land" with suffix "_fx" accepts "stage_land_fx".
		Material	lMat	= aMat;
		if( string.IsNullOrEmpty( aTargetMaterialNameInclude ) == false )
		{
			if( lMat.name.Contains( aTargetMaterialNameInclude ) == false )
			{
				return;
			}
		}
		if( string.IsNullOrEmpty( aTargetMaterialNamePrefix ) == false )
		{
			if( lMat.name.StartsWith( aTargetMaterialNamePrefix ) == false )
			{
				return;
			}
		}
		if( string.IsNullOrEmpty( aTargetMaterialNameSurfix ) == false )
		{
			if( lMat.name.EndsWith( aTargetMaterialNameSurfix ) == false )
			{
				return;
			}
		}

		// A holder is added even when none of the four properties is found; missing controllers
		// stay null.
		AcMaterialControllerHolderMainScaleAddScale	holder	= new AcMaterialControllerHolderMainScaleAddScale();

		AcMaterialColorController	matctrlMainColor	= new AcMaterialColorController();
		if( matctrlMainColor.SetMaterial( lMat , false , "_Color" ) == true )
		{
			matctrlMainColor.SetRenderer( aRenderer );
			holder.MainColorControl	= matctrlMainColor;
		}

		AcMaterialColorController	matctrlAddColor		= new AcMaterialColorController();
		if( matctrlAddColor.SetMaterial( lMat , false , "_AddColor" ) == true )
		{
			matctrlAddColor.SetRenderer( aRenderer );
			holder.AddColorControl	= matctrlAddColor;
		}

		AcMaterialPropertyControllerFloat	matctrlMainColorScale	= new AcMaterialPropertyControllerFloat();
		if( matctrlMainColorScale.SetMaterial( lMat , false , "_ColorScale" ) == true )
		{
			matctrlMainColorScale.SetRenderer( aRenderer );
			holder.MainColorScaleControl	= matctrlMainColorScale;
		}

		AcMaterialPropertyControllerFloat	matctrlAddColorScale	= new AcMaterialPropertyControllerFloat();
		if( matctrlAddColorScale.SetMaterial( lMat , false , "_AddColorScale" ) == true )
		{
			matctrlAddColorScale.SetRenderer( aRenderer );
			holder.AddColorScaleControl	= matctrlAddColorScale;
		}

		// aMatctrlColorList must not be null.
		aMatctrlColorList.Add( holder );
	}
}
