/*
 * Declares an internal view class with no members of its own, so all of its behavior comes from
 * MainContentView. GachaComponent's menuListView field names Main.Zalvaza.MenuListView, a type in
 * a different namespace from this one.
 */
using Main.Zalvaza.ScrollRectEx;
using Main.Common;
using Main.CacheData;
using UnityEngine;
using Network.WebSocket;
using UniRx;
using UnityEngine.UI;
using structure;
using Main.GameScene.Jingle;

namespace Main.Zalvaza.CardGacha
{
    internal class MenuListView : MainContentView
    {
        #region Define

        #endregion // Define

        #region Implements

        #endregion // Implements

        #region Public Methods

        #endregion // Public Methods
    }
}
