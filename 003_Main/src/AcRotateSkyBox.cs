/*
 * Rotates a material's _Rotation float by m_speed every m_waitTime seconds in a coroutine that
 * starts only when a material is assigned, wrapping within 0..360.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcRotateSkyBox : MonoBehaviour
{
    [SerializeField]
    Material m_mat = null;

    [SerializeField]
    float m_speed = 0.1f;

    [SerializeField]
    float m_waitTime = 0.1f;

    float curRotation;

    int rotationID;

    void Awake()
    {
        rotationID = Shader.PropertyToID("_Rotation");
    }

    // Use this for initialization
    void Start()
    {
        if (m_mat != null)
        {
            StartCoroutine("RotateSkybox");
        }
    }

    IEnumerator RotateSkybox()
    {
        var waitForSeconds = new WaitForSeconds(m_waitTime);

        while (true)
        {
            curRotation = m_mat.GetFloat(rotationID);

            // Example with speed 0.1: 359.95 would reach 360.05, so it restarts at 0.1; with speed
            // -0.1, 0.05 would go negative, so it continues from 359.9.
            if (curRotation + m_speed >= 360)
            {
                curRotation = 0;
            }
            else if (curRotation + m_speed <= 0)
            {
                curRotation = 360;
            }

            m_mat.SetFloat(rotationID, curRotation + m_speed);

            yield return waitForSeconds;
        }
    }

}
