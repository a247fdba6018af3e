/*
 * Switches a button between an on graphic and an off graphic, and reports each accepted click's
 * new state through a serialized bool event. ThrottleFirst accepts at most one click per second,
 * and each accepted click also disables the button for one second.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using UnityEngine.Events;

namespace Main.Util
{
    public class ToggleButton : MonoBehaviour
    {
        [SerializeField] Button bunnton;
        [SerializeField] Graphic onImage;
        [SerializeField] Graphic offImage;

        [SerializeField] public BoolEvent OnValueChanged;

        /// <summary>
        /// The IsOn setter swaps which graphic's GameObject is active. The click handler only flips
        /// this field and retargets the button's graphic.
        /// </summary>
        bool isOn;
        public bool IsOn
        {
            set
            {
                onImage.gameObject.SetActive(value);
                offImage.gameObject.SetActive(!value);
                isOn = value;
            }
            get
            {
                return isOn;
            }
        }

        void Start()
        {
            bunnton.OnClickAsObservable().ThrottleFirst(TimeSpan.FromMilliseconds(1000))
            .Subscribe(_ =>
            {
                bunnton.enabled = false;
                isOn = !isOn;
                // The event receives the state after the flip. Starting from false, the first
                // click sends true.
                OnValueChanged.Invoke(isOn);
                if (isOn)
                {
                    bunnton.targetGraphic = onImage;
                }
                else
                {
                    bunnton.targetGraphic = offImage;
                }
                // A one-item stream delayed by 1000 ms re-enables the button. Until it fires,
                // clicks have no effect.
                Observable.Return(Unit.Default)
                .Delay(TimeSpan.FromMilliseconds(1000))
                .Subscribe(_2 =>
                {
                    bunnton.enabled = true;
                });
            });
        }

        [Serializable]
        public class BoolEvent: UnityEvent<bool>
        {}
    }
}
