using UnityEngine;

/// <summary>
/// Controllers for one material; each field stays null when the material lacks its property.
/// </summary>
public class AcMaterialControllerHolderMainScaleAddScale
{
	public AcMaterialColorController	MainColorControl		= null;
	public AcMaterialColorController	AddColorControl			= null;
	public AcMaterialPropertyControllerFloat	MainColorScaleControl	= null;
	public AcMaterialPropertyControllerFloat	AddColorScaleControl	= null;
}
