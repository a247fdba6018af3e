/*
 * Drives the sign-up screen: name entry, profile icon choice, an optional tutorial video and the
 * final create-user request. BeforeInit must run before SetVisible, because SetVisible uses the
 * tweener it caches. Showing loads sprites, icon data and random names and plays the tween
 * forward; hiding plays it in reverse, and the onFinished handler then deactivates the object.
 * Start wires the buttons: the first submit checks the name and moves from signUp10 to signUp11 or
 * signUp20, and the login submit sends ReqCreateUser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Network.WebSocket;
using uTools;
using Main.Common;
using CommonCpsProtocol;

namespace Main.SignUp
{
    public class SignUpControl : MonoBehaviour, MainViewIF
    {
        #region SerializeField
        [SerializeField]
        GameObject signUp10 = null, signUp11 = null, signUp20 = null;
        [SerializeField]
        InputField nameField = null;
        [SerializeField]
        ProfileIconList profileIconList = null;
        [SerializeField]
        Button btnSignUp10Submit = null;
        [SerializeField]
        Button btnSignUp10CreateName = null;
        [SerializeField]
        Button btnLogin00Submit = null;
        [SerializeField]
        GameObject loading = null;
        [SerializeField]
        Image logo = null;
        [SerializeField]
        Image ssImage00 = null;
        [SerializeField]
        Image ssImage01 = null;
        [SerializeField]
        Image ssImage02 = null;
        [SerializeField]
        AcTutorialVideoCtrl tutorialVideoCtrl = null;
        #endregion SerializeField

        /// <summary>
        /// Filled by SetVisible from the RANDOM_NAME text group; until that load completes it stays
        /// empty and the random name button does nothing.
        /// </summary>
        List<string> randomNames = new List<string>();

        #region private properties
        uTweener tweener = null;
        /// <summary>
        /// Last value passed to SetVisible; the tween finish handler reads it so that only a hide
        /// tween deactivates the object.
        /// </summary>
        bool isVisible = false;
        #endregion private properties

        #region MainViewIF
        public void BeforeInit()
        {
            tweener = gameObject.GetComponent<uTweener>();
            tweener.onFinished.AsObservable()
                .Subscribe(_ =>
                {
                    if (!isVisible)
                    {
                        gameObject.SetActive(false);
                    }
                });
            gameObject.SetActive(false);
        }

        public void Init()
        {

        }

        public void SetVisible(bool visible)
        {
            isVisible = visible;
            if (visible)
            {
                profileIconList.SetData();
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Main/compas_logoB_Col").Subscribe(sprite =>
                {
                    logo.sprite = sprite;
                });

                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Tutorial/ui_tu_ss00").Subscribe(sprite =>
                {
                    ssImage00.sprite = sprite;
                });

                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Tutorial/ui_tu_ss01").Subscribe(sprite =>
                {
                    ssImage01.sprite = sprite;
                });

                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Tutorial/ui_tu_ss02").Subscribe(sprite =>
                {
                    ssImage02.sprite = sprite;
                });

                // Names are fetched only while the list is empty, so showing the screen again does
                // not reload them.
                if(randomNames.Count == 0)
                {
                    CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.RANDOM_NAME).Subscribe(_ =>
                    {
                        randomNames = AcMasterDataText.GetAllText(TEXT_GROUP_INDEX.RANDOM_NAME);
                    });
                }

                gameObject.SetActive(true);
                tweener.RePlayCustom(PlayDirection.Forward);
                tutorialVideoCtrl.Load();
            }
            else
            {
                // The object stays active here; the onFinished subscription from BeforeInit
                // deactivates it once this reverse tween ends.
                tweener.RePlayCustom(PlayDirection.Reverse);
            }

        }

        public bool OnBackButton()
        {
            return false;
        }
        #endregion MainViewIF

        void Start()
        {
            // Submit starts disabled; InputChanged enables it once the filtered name has at least
            // one character.
            btnSignUp10Submit.interactable = false;
            nameField.OnValueChangedAsObservable().Subscribe(InputChanged);

            btnSignUp10Submit.OnClickAsObservable().Subscribe(_ =>
            {
                // 文言違反の確認
                string input = nameField.text;
                // CheckWord takes the name by ref and may change it; the changed text is written
                // back to the field before the dialog is shown, and the flow stops there.
                if (Singleton<AcMasterDataNgword>.Instance.CheckWord(ref input) == false)
                {
                    nameField.text = input;
                    Singleton<MainControl>.Instance.ShowInfomationDialog(
                        AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
                        AcMasterDataText.GetText(TEXT_ID_MAIN.TX_SIGNUP_MSG_01)
                    );
                    return;
                }

                // True means an earlier playback started but its end event never arrived, since
                // PlayTutorialVideoCoroutine sets the flag before playing and clears it at the
                // end. In that case the video is skipped, the flag is cleared and signUp20 is
                // shown directly.
                if (AcSave.LoadHomeValue<bool>(ESaveId.HomeTutorialVideoHasPlayed))
                {
                    AcSave.SaveHomeValue(ESaveId.HomeTutorialVideoHasPlayed, false);
                    signUp10.SetActive(false);
                    signUp20.SetActive(true);
                }
                else
                {
                    loading.SetActive(true);
                    StartCoroutine(PlayTutorialVideoCoroutine());
                }
            });

            btnSignUp10CreateName.OnClickAsObservable().Subscribe(_ =>
            {
                if (randomNames.Count == 0)
                {
                    return;
                }
                // A new Random is created per click; Next(Count) gives an index from 0 to Count-1,
                // for example 0 to 2 with three names.
                System.Random random = new System.Random();
                int num = random.Next(randomNames.Count);
                nameField.text = randomNames[num];
            });

            btnLogin00Submit.OnClickAsObservable().Subscribe(_ =>
            {
                string userId = Singleton<AcGameStatus>.Instance.userSno;
                string userName = nameField.text;
                int iconNo = profileIconList.SelectedIconId();

                var req = new message.ReqCreateUser();
                req.sno = userId;
                req.onetiemPass = "OneTimePass";
                req.name = userName;
                req.iconNo = iconNo;

                // On success the screen is hidden, and the userId from the response, not the sno
                // sent, is passed to Login.
                ObservableSocket.Request(req).Subscribe(
                res =>
                {
                    SetVisible(false);
                    Singleton<MainControl>.Instance.Login(res.userId);
                },
                e =>
                {
                });
            });

            // アプリ誘導計測
            FoxUtility.foxRecord( FoxUtility.FoxFlg.INSTALL );
        }

        /// <summary>
        /// Polls IsReady once per frame, then replaces signUp10 with signUp20 when there is no
        /// video path, or with signUp11 while the video plays.
        /// </summary>
        IEnumerator PlayTutorialVideoCoroutine()
        {
            while (tutorialVideoCtrl.IsReady == false)
            {
                yield return null;
            }

            loading.SetActive(false);
            signUp10.SetActive(false);
            if (string.IsNullOrEmpty(tutorialVideoCtrl.VideoPath))
            {
                signUp20.SetActive(true);
            }
            else
            {
                // Set before Play and cleared by the end subscription, so the flag stays true only
                // if playback was cut off.
                AcSave.SaveHomeValue(ESaveId.HomeTutorialVideoHasPlayed, true);
                signUp11.SetActive(true);
                tutorialVideoCtrl.OnEndAsObservable.Subscribe(_ =>
                {
                    AcSave.SaveHomeValue(ESaveId.HomeTutorialVideoHasPlayed, false);
                }).AddTo(gameObject);
                tutorialVideoCtrl.Play();
            }
         
        }

        /// <summary>
        /// Called by each ProfileIconComponent click; the list updates its selection flags and
        /// redraws its rows.
        /// </summary>
        public void SelectProfileIcon(int iconId)
        {
            profileIconList.UpdateSelection(iconId);
        }

        /// <summary>
        /// Only a failure reported as EHspMappingResult.ERROR shows the confirm dialog, whose
        /// callback calls OpenMapping again, so mapping repeats for as long as the user accepts the
        /// dialog after each such error. Success and other failures do nothing here.
        /// </summary>
        public void OpenMapping()
        {
            AcLoginManager.MappingAccount( (mappingResult, result, errorCode) =>
            {
                if( result ) {
                    // 途中からのエラー処理はしない
                } else {
                    // 途中からのエラー処理はしない
                    if( mappingResult == EHspMappingResult.ERROR ) {
                        //ネットワークエラーの場合は引き続きのマッピングの促進を促す確認ダイアログを出力する
                        AcIdpMappingGuiConfirmDialog.OpenIdpMappingFail( () => {
                            OpenMapping(); // 引き続きのマッピングの促進
                        });
                    }
                }
            });
        }

        void Update()
        {

        }

        /// <summary>
        /// Removes every UTF-16 surrogate code unit, which drops characters outside the Basic
        /// Multilingual Plane such as many emoji; for example "A😀B" becomes "AB".
        /// </summary>
        void InputChanged(string input)
        {
            // 名前部分はサロゲートが入ってくると面倒なので消す
            input = new string(input.Where(n => { return char.IsSurrogate(n) == false; }).ToArray());
            // Assigning the filtered text can raise the change event again, but that pass finds
            // nothing left to remove, so the handler does not loop.
            nameField.text = input;
            btnSignUp10Submit.interactable = input.Length > 0;
        }
    }
}
