/*
 * Turns a card sort-and-filter panel into a CardSort value for listeners. CardIcon pairs a card
 * master record with a level and a deck position, and compares icons by record id alone. CardSort
 * carries a primary and a secondary sort key, each with a direction, plus a star range and the
 * allowed attribute list. CardDisplaySetting copies its toggles, sliders and attribute toggles
 * into its CardSort when OnSort is called, and passes that CardSort to the onSortCard listeners.
 * OnReset restores the default control states, and the star-slider callbacks draw star strings.
 */
using Main.CacheData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using uTools;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Main.Account
{

    /// <summary>
    /// A card entry for display; the constructor starts the level at 1, and deckPos and cardRecord
    /// are left for the caller to set.
    /// </summary>
    [System.Serializable]
    public class CardIcon
    {
        public int cardLevel;
        public int deckPos;
        public AcMasterDataCardRecord cardRecord;

        public CardIcon()
        {
            this.cardLevel = 1;
        }

        /// <summary>
        /// Equality ignores cardLevel and deckPos, so the same card at two levels counts as equal.
        /// Both Equals and GetHashCode read cardRecord.id, so they expect cardRecord to be set on
        /// both icons.
        /// </summary>
        public override bool Equals(object obj)
        {
            CardIcon info = obj as CardIcon;
            if (info == null)
            {
                return false;
            }
            return (this.cardRecord.id == info.cardRecord.id);
        }

        public override int GetHashCode()
        {
            return this.cardRecord.id;
        }
    }

    /// <summary>
    /// A value type, but attrTypes is a list reference, so copies of a CardSort share one list.
    /// </summary>
    public struct CardSort
    {
        public SortParam sortParam1;
        public bool desc1;
        public SortParam sortParam2;
        public bool desc2;
        public int StarMin;
        public int StarMax;
        public List<int> attrTypes;

        /// <summary>
        /// Must run before use, because a default CardSort has a null attrTypes list. It sets the
        /// defaults: star descending, then level descending, stars 1 to 10, and all three
        /// attributes.
        /// </summary>
        public void init()
        {
            this.sortParam1 = SortParam.SORT_PARAM_STAR;
            this.desc1 = true;
            this.sortParam2 = SortParam.SORT_PARAM_LEVEL;
            this.desc2 = true;
            this.StarMin = 1;
            this.StarMax = 10;
            this.attrTypes = new List<int> { (int)AccessoryCardAttribute.ATTR_FIRE, (int)AccessoryCardAttribute.ATTR_WATER, (int)AccessoryCardAttribute.ATTR_TREE };// 10,20,30
        }
    }


    public class CardDisplaySetting : MonoBehaviour
    {
        /// <summary>
        /// Upper bound for the star text and the value that OnReset gives the max slider.
        /// </summary>
        private const int MAX_STAR = 10;

        [SerializeField]
        private Toggle tglStarDesc;
        [SerializeField]
        private Toggle tglLvDesc;
        [SerializeField]
        private Toggle tglAttackDesc;
        [SerializeField]
        private Toggle tglGuardDesc;
        [SerializeField]
        private Toggle tglLifeDesc;
        [SerializeField]
        private Toggle tglSpeedDesc;
        [SerializeField]
        private Toggle tglStarAsc;
        [SerializeField]
        private Toggle tglLvAsc;
        [SerializeField]
        private Toggle tglAttackAsc;
        [SerializeField]
        private Toggle tglGuardAsc;
        [SerializeField]
        private Toggle tglLifeAsc;
        [SerializeField]
        private Toggle tglSpeedAsc;
        [SerializeField]
        private Toggle tglStarDesc2;
        [SerializeField]
        private Toggle tglLvDesc2;
        [SerializeField]
        private Toggle tglAttackDesc2;
        [SerializeField]
        private Toggle tglGuardDesc2;
        [SerializeField]
        private Toggle tglLifeDesc2;
        [SerializeField]
        private Toggle tglSpeedDesc2;
        [SerializeField]
        private Toggle tglStarAsc2;
        [SerializeField]
        private Toggle tglLvAsc2;
        [SerializeField]
        private Toggle tglAttackAsc2;
        [SerializeField]
        private Toggle tglGuardAsc2;
        [SerializeField]
        private Toggle tglLifeAsc2;
        [SerializeField]
        private Toggle tglSpeedAsc2;
        [SerializeField]
        private Slider sldStarMin;
        [SerializeField]
        private Slider sldStarMax;
        [SerializeField]
        private Text txtStarMin;
        [SerializeField]
        private Text txtStarMax;
        [SerializeField]
        private Toggle tglFire;
        [SerializeField]
        private Toggle tglWater;
        [SerializeField]
        private Toggle tglTree;

        /// <summary>
        /// Changed in place by OnSort; Start calls init so that attrTypes exists before the first
        /// OnSort.
        /// </summary>
        private CardSort cardSort;
        [SerializeField] private SortCardEvent onSortCard;


        private void Start()
        {
            this.cardSort.init();
        }

        /// <summary>
        /// In each group the first toggle that is on, checked in the listed order (descending
        /// toggles before ascending), sets the key and the direction. If no toggle in a group is
        /// on, that group's previous key and direction stay.
        /// </summary>
        public void OnSort()
        {
            if (this.tglStarDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_STAR;
                this.cardSort.desc1 = true;
            }
            else if (this.tglLvDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_LEVEL;
                this.cardSort.desc1 = true;
            }
            else if (this.tglAttackDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_ATTACK;
                this.cardSort.desc1 = true;
            }
            else if (this.tglGuardDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_GUARD;
                this.cardSort.desc1 = true;
            }
            else if (this.tglLifeDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_LIFE;
                this.cardSort.desc1 = true;
            }
            else if (this.tglSpeedDesc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_SPEED;
                this.cardSort.desc1 = true;
            }
            else if (this.tglStarAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_STAR;
                this.cardSort.desc1 = false;
            }
            else if (this.tglLvAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_LEVEL;
                this.cardSort.desc1 = false;
            }
            else if (this.tglAttackAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_ATTACK;
                this.cardSort.desc1 = false;
            }
            else if (this.tglGuardAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_GUARD;
                this.cardSort.desc1 = false;
            }
            else if (this.tglLifeAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_LIFE;
                this.cardSort.desc1 = false;
            }
            else if (this.tglSpeedAsc.isOn)
            {
                this.cardSort.sortParam1 = SortParam.SORT_PARAM_SPEED;
                this.cardSort.desc1 = false;
            }

            // Same scheme for the secondary key, read from the second set of twelve toggles,
            // independent of the primary choice.
            if (this.tglStarDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_STAR;
                this.cardSort.desc2 = true;
            }
            else if (this.tglLvDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_LEVEL;
                this.cardSort.desc2 = true;
            }
            else if (this.tglAttackDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_ATTACK;
                this.cardSort.desc2 = true;
            }
            else if (this.tglGuardDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_GUARD;
                this.cardSort.desc2 = true;
            }
            else if (this.tglLifeDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_LIFE;
                this.cardSort.desc2 = true;
            }
            else if (this.tglSpeedDesc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_SPEED;
                this.cardSort.desc2 = true;
            }
            else if (this.tglStarAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_STAR;
                this.cardSort.desc2 = false;
            }
            else if (this.tglLvAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_LEVEL;
                this.cardSort.desc2 = false;
            }
            else if (this.tglAttackAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_ATTACK;
                this.cardSort.desc2 = false;
            }
            else if (this.tglGuardAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_GUARD;
                this.cardSort.desc2 = false;
            }
            else if (this.tglLifeAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_LIFE;
                this.cardSort.desc2 = false;
            }
            else if (this.tglSpeedAsc2.isOn)
            {
                this.cardSort.sortParam2 = SortParam.SORT_PARAM_SPEED;
                this.cardSort.desc2 = false;
            }

            // Slider values are truncated to int, and min and max are not checked against each
            // other here.
            this.cardSort.StarMin = (int)this.sldStarMin.value;
            this.cardSort.StarMax = (int)this.sldStarMax.value;

            // The attribute list is rebuilt in the same list object; with all three toggles off it
            // is left empty.
            this.cardSort.attrTypes.Clear();
            if (this.tglFire.isOn) { this.cardSort.attrTypes.Add((int)AccessoryCardAttribute.ATTR_FIRE); }
            if (this.tglWater.isOn) { this.cardSort.attrTypes.Add((int)AccessoryCardAttribute.ATTR_WATER); }
            if (this.tglTree.isOn) { this.cardSort.attrTypes.Add((int)AccessoryCardAttribute.ATTR_TREE); }

            // Listeners receive a copy of the struct, but its attrTypes is the same list, which
            // the next OnSort clears and refills.
            this.onSortCard.Invoke(this.cardSort);
        }


        /// <summary>
        /// Slider callbacks; both draw against MAX_STAR.
        /// </summary>
        public void OnMinStarChanged(float value)
        {
            this.SetStarText(CardDisplaySetting.MAX_STAR, (int)value, this.txtStarMin);
        }

        public void OnMaxStarChanged(float value)
        {
            this.SetStarText(CardDisplaySetting.MAX_STAR, (int)value, this.txtStarMax);
        }

        /// <summary>
        /// Draws count filled stars, then fills the rest up to max with empty stars. A count of 0
        /// or above max shows all stars filled. For example, count 3 and max 10 give 3 filled stars
        /// followed by 7 empty ones.
        /// </summary>
        private void SetStarText(int max, int count, Text text)
        {
            if (count > max || count == 0)
            {
                count = max;
            }
            var stb = StringBufferTemporary.Sbt.i.StringBuilder;
            for (int j = 0; j < count; ++j)
            {
                stb.Append("★");
            }
            for (int j = 0; j < max - count; ++j)
            {
                stb.Append("☆");
            }
            text.text = stb.ToString();
        }

        /// <summary>
        /// Sets toggles only when they are off, and resets the sliders and attribute toggles to the
        /// same defaults as CardSort.init. It does not call OnSort, so cardSort keeps its old
        /// values until the next OnSort.
        /// </summary>
        public void OnReset()
        {
            if (!this.tglStarDesc.isOn)
            {
                this.tglStarDesc.isOn = true;
            }
            if (!this.tglLvDesc2.isOn)
            {
                this.tglLvDesc2.isOn = true;
            }
            this.sldStarMin.value = 1.0f;
            this.sldStarMax.value = CardDisplaySetting.MAX_STAR;
            this.tglFire.isOn = true;
            this.tglTree.isOn = true;
            this.tglWater.isOn = true;
        }

        /// <summary>
        /// Tweens the object's Z rotation between 0 and 180 degrees over 0.25, with the two angles
        /// swapped depending on order.
        /// </summary>
        private void SortChanged(bool order, GameObject obj)
        {
            float endZ, beginZ;
            if (!order)
            {
                endZ = 180;
                beginZ = 0;
            }
            else
            {
                endZ = 0;
                beginZ = 180;
            }
            uTweenRotation.Begin(obj, new Vector3(0, 0, endZ), new Vector3(0, 0, beginZ), 0.25f, 0.0f);
        }

        /// <summary>
        /// Serializable so that a UnityEvent taking a CardSort can be shown and wired in the
        /// Inspector.
        /// </summary>
        [System.Serializable]
        public class SortCardEvent : UnityEvent<CardSort>
        {
        }

    }
}
