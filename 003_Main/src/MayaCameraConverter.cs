/*
 * Treats the transform's local scale as a carrier for camera parameters: x is near clip, y is far
 * clip and z is FOV. IsConverted reports a scale other than one. Reset restores an identity local
 * transform so the camera looks untouched.
 */
using UnityEngine;

public class MayaCameraConverter : MonoBehaviour
{
	Transform m_tfLink;
	public float NearClip = 0.3f;
	public float FarClip = 10000.0f;
	public float Fov = 60.0f;

	//-------------------------------------------------
	/// <summary>
	/// スケール値が 1 でない場合は、変換済みと判定する
	/// </summary>
	public bool IsConverted()
	{
		// Uses m_tfLink, which is set in Awake, so this must not run before Awake.
		return ( ( m_tfLink.localScale.x != 1.0f ) || ( m_tfLink.localScale.y != 1.0f ) || ( m_tfLink.localScale.z != 1.0f ) )? true : false;
	}

	//-------------------------------------------------
	/// <summary>
	/// スケール値と他のパラメータを同期させる
	/// </summary>
	public void UpdateParam()
	{
		// For example, a scale of (0.3, 1000, 45) gives NearClip 0.3, FarClip 1000 and Fov 45.
		NearClip = transform.localScale.x;
		FarClip = transform.localScale.y;
		Fov = transform.localScale.z;
	}

	//-------------------------------------------------
	/// <summary>
	/// 所定値で初期化して、カメラがもとに戻ったように見せかける
	/// </summary>
	public void Reset()
	{
		m_tfLink.localPosition = Vector3.zero;
		m_tfLink.localRotation = Quaternion.identity;
		// A scale of one makes IsConverted return false afterward.
		m_tfLink.localScale = Vector3.one;
	}

	void Awake()
	{
		m_tfLink = this.transform;
	}
}
