/*
 * A serializable data holder with no behavior. It pairs an owned and a new CardInfo with battle
 * experience, the card's master record, before-and-after level data, and two effect flags.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using structure;
using Main.GameScene;
using Main.CacheData;

namespace Main.Zalvaza.CardGacha
{
    [Serializable]
    public class MultipleGachaCardItem
    {
        #region Define
		public CardInfo ownCardInfo;
		public CardInfo cardInfo;
		public int battleExp;
		public AcMasterDataCardRecord	cardMaster;
		public AcMasterDataCardExp.LevelData	before;
		public AcMasterDataCardExp.LevelData	after;
		public bool doEffect;


		public bool doneEffect;
        #endregion // Define
    }
}
