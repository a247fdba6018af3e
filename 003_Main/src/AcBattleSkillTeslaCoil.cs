/*
 * A placed coil with a top part that can be used by several users at once. TurnOn counts a use and
 * passes the top position, converted to this object's local space, to TopObject. TurnOff removes a
 * use; only when none remain does it turn the top off and clear IsTurnOn, once the top's
 * OnTurnOffEnd emits. PlayOut plays out the attached in/out effect if there is one, and otherwise
 * destroys the object.
 */
using UniRx;
using UnityEngine;

public class AcBattleSkillTeslaCoil : MonoBehaviour
{
    public AcBattleSkillTeslaCoilTop TopObject;

    public int Id;

    public float ActivationHeight = 2.5f;

    public float TopEffectHeight = 6f;

    public float ActivationDelay = 0.1f;

    public bool IsTurnOn;

    public bool IsUsed;

    public Vector3 SetupOffset = Vector3.forward;

    public float LightningEffectHorizontalThreahold = 3f;

    [System.NonSerialized]
    public AcBattleFxInOutEffect VerticalLightningEffect;

    private int usedCount;

    private Transform transformCache;

    public Transform TransformCache { get { return transformCache; } }

    private void Awake()
    {
        transformCache = transform;
    }

    public void TurnOn(Vector3 topPosition)
    {
        ++usedCount;

        IsTurnOn = true;
        IsUsed = true;

        // TopObject receives the position in this coil's local space, not world space.
        Vector3 localTopPosition = transform.InverseTransformPoint(topPosition);
        TopObject.TurnOn(localTopPosition);
    }

    public void TurnOff()
    {
        --usedCount;
        // Earlier users keep the coil on until the last TurnOff call.
        if(usedCount <= 0)
        {
            // First() ends the subscription after one value. Subscribing before TurnOff also
            // catches an emission raised during that call.
            TopObject.OnTurnOffEnd.First().Subscribe(_ =>
                {
                    IsTurnOn = false;
                });
            TopObject.TurnOff();
        }
    }

    public void PlayOut()
    {
        var fx = GetComponent<AcBattleFxInOutEffect>();
        if(fx != null)
        {
            fx.PlayOut(true, 0);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
