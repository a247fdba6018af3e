using UnityEngine;

/// <summary>Conversions between the engine's vectors and the protocol's positions.</summary>
public static class AcProtoHelper
{
	public static structure.Position ToProto(Vector3 aVector)
	{
		return AcNetworkUtility.ConvertVectorToPosition(ref aVector);
	}

	public static Vector3 ToUnityStructure(structure.Position aPosition)
	{
		return aPosition != null ? new Vector3(aPosition.x, aPosition.y, aPosition.z) : Vector3.zero;
	}
}
