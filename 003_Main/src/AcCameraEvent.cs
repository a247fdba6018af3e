/*
 * Public fade wrappers, in no-argument and float forms, that forward to AcCameraFader and also run
 * in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AcCameraEvent : LcMonoBehaviour
{
    /// <summary>
    /// The fixed 0.6 matches AcCameraFader's default duration.
    /// </summary>
    public void FadeOut()
    {
        AcCameraFader.FadeOut(0.6f);
    }
    public void FadeOutCustom(float aDuration)
    {
        AcCameraFader.FadeOut(aDuration);
    }

    public void FadeIn()
    {
        AcCameraFader.FadeIn(0.6f);
    }
    public void FadeInCustom(float aDuration)
    {
        AcCameraFader.FadeIn(aDuration);
    }

}
