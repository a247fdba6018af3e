/*
 * Runs scene changes behind a full-screen transition effect. A close transition covers the screen,
 * and when OnTransitionComplete is called for that close, any requested scene is loaded; an open
 * transition then reveals the new scene. A four-value state guards every play call, so requests
 * made while an effect is already heading the same way are ignored. The isOpen flag records which
 * direction the running effect goes, so the one completion handler can tell an open from a close.
 * The canvas is shown while an effect runs and hidden once an open completes, and the observable
 * wrappers poll the state each frame until it settles.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using System;

public class AcSceneManager : Singleton<AcSceneManager>
{
    /// <summary>
    /// The play methods move the state from OPEN to CLOSING and from CLOSE to OPENING, and
    /// OnTransitionComplete finishes each move. SetStateBlackOut and SetStateOpened jump straight
    /// to CLOSE or OPEN without playing an effect.
    /// </summary>
    private enum EState
    {
        CLOSE = 0,
        OPENING,
        OPEN,
        CLOSING,
    };

    /// <summary>
    /// Gradation textures picked by SetTransitionId. SetTransitionType also uses this array's
    /// length as its upper bound.
    /// </summary>
    [SerializeField]
    private Texture2D[] m_texTransitionPattern;
    /// <summary>
    /// Materials indexed by the ETransitionType value and applied by SetTransitionType.
    /// </summary>
    [SerializeField]
    private Material[] m_matTransitionMode;
    [SerializeField]
    private EMTransition transition;
    [SerializeField]
    private GameObject m_transitionCanvas;

    public enum ETransitionType
    {
        Fade = 0,
        Dot,
    };

    /// <summary>
    /// Starts as Fade, the zero value. SetTransitionType skips any request equal to the stored
    /// type, so SetTransitionDefault's Fade request leaves the current material in place.
    /// </summary>
    ETransitionType m_transitionType;
    public ETransitionType TransitionType
    {
        get { return m_transitionType; }
        set { SetTransitionType( value ); }
    }

    private enum ETransitionId
    {
        Simple = 0,
        Strip,
    };

    /// <summary>
    /// Starts at -1 so that the first SetTransitionId(0) differs from the stored value and actually
    /// applies texture 0.
    /// </summary>
    private int m_transitionId = -1;
    public int TransitionId
    {
        get { return m_transitionId; }
        set { SetTransitionId( value ); }
    }

    /// <summary>
    /// Raised by OnTransitionComplete after an open, once the state already reads OPEN and before
    /// the canvas is hidden.
    /// </summary>
    private event Action m_onTransitionCompleteOpen;

    public event Action OnTransitionCompleteOpen
    {
        add { m_onTransitionCompleteOpen += value; }
        remove { m_onTransitionCompleteOpen -= value; }
    }

    /// <summary>
    /// Raised by OnTransitionComplete after a close, once the state reads CLOSE and before any
    /// queued scene loads.
    /// </summary>
    private event Action m_onTransitionCompleteClose;

    public event Action OnTransitionCompleteClose
    {
        add { m_onTransitionCompleteClose += value; }
        remove { m_onTransitionCompleteClose -= value; }
    }

    /// <summary>
    /// Direction of the last transition started or forced. Opens and SetStateOpened set it true;
    /// closes and blackout set it false. OnTransitionComplete reads it instead of m_state.
    /// </summary>
    private bool isOpen;
    private string m_prevScene;
    /// <summary>
    /// Scene to load when the next close completes. OnTransitionComplete clears it after every
    /// close, whether or not a load happened.
    /// </summary>
    private string m_requestNextSceneName;
    private EState m_state;

    /// <summary>
    /// 起動時処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_prevScene = string.Empty;

        // Starting in OPEN means the first scene-change request plays a close instead of loading
        // at once, and an early PlayOpenTransition does nothing.
        m_state = EState.OPEN;
    }

    /// <summary>
    /// 開始処理.
    /// </summary>
    private void Start()
    {
        // Applies the Fade type and pattern id 0 before any transition is played.
        SetTransitionDefault();
    }

    /// <summary>
    /// 指定のシーンに変更.
    /// </summary>
    public void ChangeSceneWithCloseTransition(string sceneName)
    {
        m_requestNextSceneName = sceneName;

        // If the screen is already covered, the scene loads at once; while covering, it loads when
        // that close ends.
        if (m_state == EState.CLOSE || m_state == EState.CLOSING)
        {
            if (m_state == EState.CLOSE)
            {
                OnTransitionComplete();
            }
            return;
        }

        // Forces pattern id 0 for scene changes. SetTransitionId does nothing if id 0 is already
        // current.
        SetTransitionId(0);
        this.PlayCloseTransition();
    }

    /// <summary>
    /// Same flow as ChangeSceneWithCloseTransition, but tints the effect black. The tint is set
    /// only after the early return, so a request made while already closed or closing keeps the
    /// current color.
    /// </summary>
    public void ChangeSceneWithCloseTransitionBlack(string sceneName)
    {
        m_requestNextSceneName = sceneName;

        if (m_state == EState.CLOSE || m_state == EState.CLOSING)
        {
            if (m_state == EState.CLOSE)
            {
                OnTransitionComplete();
            }
            return;
        }

        transition.SetColor(Color.black);
        SetTransitionId(0);
        this.PlayCloseTransition();
    }

    /// <summary>
    /// White-tinted twin of the black variant, with the same rule that the color is left alone when
    /// already closed or closing.
    /// </summary>
    public void ChangeSceneWithCloseTransitionWhite(string sceneName)
    {
        m_requestNextSceneName = sceneName;

        if (m_state == EState.CLOSE || m_state == EState.CLOSING)
        {
            if (m_state == EState.CLOSE)
            {
                OnTransitionComplete();
            }
            return;
        }

        transition.SetColor(Color.white);
        SetTransitionId(0);
        this.PlayCloseTransition();
    }

    /// <summary>
    /// オープン.
    /// </summary>
    public void PlayOpenTransition()
    {
        // Makes repeated open requests no-ops, so a second call during OPENING does not restart
        // the curve.
        if (m_state == EState.OPEN || m_state == EState.OPENING)
        {
            return;
        }

        if (transition != null)
        {
            m_transitionCanvas.SetActive( true );

            // Opens use a linear curve rising from 0 to 1, and PlayCloseTransition uses the
            // mirrored curve from 1 to 0.
            transition.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            transition.Play();

            // Must be set before the effect completes so that OnTransitionComplete takes the open
            // branch.
            isOpen = true;

            m_state = EState.OPENING;
        }
    }

    /// <summary>
    /// The open starts when this method is called, but WaitOpen runs only when the observable is
    /// subscribed. If the state already reads OPEN at that point, the observable emits and
    /// completes on its first run.
    /// </summary>
    public UniRx.IObservable<Unit> PlayOpenTransitionAsObservable()
    {
        this.PlayOpenTransition();
        return Observable.FromCoroutine( obs => WaitOpen(obs) );
    }

    /// <summary>
    /// Checks the state once per frame until it reads OPEN, then emits one Unit and completes.
    /// There is no timeout.
    /// </summary>
    private IEnumerator WaitOpen(UniRx.IObserver<Unit> observer)
    {
        while ( this.IsOpened() == false )
        {
            yield return null;
        }

        observer.OnNext( Unit.Default );
        observer.OnCompleted();
    }

    /// <summary>
    /// クローズ
    /// </summary>
    public void PlayCloseTransition()
    {
        if (m_state == EState.CLOSE || m_state == EState.CLOSING)
        {
            return;
        }

        if (transition != null)
        {
            m_transitionCanvas.SetActive( true );

            transition.curve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
            transition.Play();

            // A false value sends the coming completion down the close branch, which loads any
            // queued scene.
            isOpen = false;

            m_state = EState.CLOSING;
        }
    }

    public UniRx.IObservable<Unit> PlayCloseTransitionAsObservable()
    {
        this.PlayCloseTransition();
        return Observable.FromCoroutine( obs => WaitClose(obs) );
    }

    /// <summary>
    /// The black tint is applied even when PlayCloseTransition then ignores the call because a
    /// close is already running or done.
    /// </summary>
    public UniRx.IObservable<Unit> PlayCloseTransitionBlackAsObservable()
    {
        transition.SetColor(Color.black);
        this.PlayCloseTransition();
        return Observable.FromCoroutine( obs => WaitClose(obs) );
    }

    public UniRx.IObservable<Unit> PlayCloseTransitionWhiteAsObservable()
    {
        transition.SetColor(Color.white);
        this.PlayCloseTransition();
        return Observable.FromCoroutine( obs => WaitClose(obs) );
    }

    private IEnumerator WaitClose(UniRx.IObserver<Unit> observer)
    {
        while ( this.IsClosed() == false )
        {
            yield return null;
        }

        observer.OnNext( Unit.Default );
        observer.OnCompleted();
    }

    /// <summary>
    /// 前のシーン取得.
    /// </summary>
    /// <returns>The previous state.</returns>
    public string GetPrevSceneName()
    {
        return m_prevScene;
    }

    public void OnTransitionStart()
    {
    }

    /// <summary>
    /// Example: after PlayCloseTransition with "Game" queued, isOpen is false, so the state becomes
    /// CLOSE, close listeners run, the game timer's time scale is set back to 1 if that timer
    /// exists, "Game" loads, and the queue is cleared. The scene-change methods also call this
    /// directly when the state is already CLOSE.
    /// </summary>
    public void OnTransitionComplete()
    {
        if (isOpen)
        {
            m_state = EState.OPEN;

            if (m_onTransitionCompleteOpen != null)
            {
                m_onTransitionCompleteOpen();
            }

            // The canvas is hidden after the open listeners have run, so they still see it active.
            m_transitionCanvas.SetActive( false );
        }
        else
        {
            m_state = EState.CLOSE;

            if (m_onTransitionCompleteClose != null)
            {
                m_onTransitionCompleteClose();
            }

            if (!string.IsNullOrEmpty(m_requestNextSceneName))
            {
                // The IsValid check lets a scene load even when no AcGameTimer singleton exists.
                if (Singleton<AcGameTimer>.IsValid)
                {
                    AcGameTimer.System.timeScale = 1;
                }

                LoadScene(m_requestNextSceneName);
            }

            // Cleared after every close, so a later close made with no new request does not reload
            // the same scene.
            m_requestNextSceneName = string.Empty;
        }
    }

    /// <summary>
    /// シーン遷移.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        // Records the outgoing scene's name before loading, for GetPrevSceneName. The asset-bundle
        // cache and network callbacks are cleared before the new scene is requested.
        m_prevScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        LcAssetBundleLoaderEx.Instance.ClearMemoryCache();
        AcNetworkController.ClearCallbacks();
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// オープンしているか.
    /// </summary>
    public bool IsOpened()
    {
        return m_state == EState.OPEN;
    }

    /// <summary>
    /// クローズしているか.
    /// </summary>
    public bool IsClosed()
    {
        return m_state == EState.CLOSE;
    }

    /// <summary>
    /// クローズ中か?.
    /// </summary>
    public bool IsClosing()
    {
        return m_state == EState.CLOSING;
    }

    /// <summary>
    /// トランジションの種類を変更
    /// </summary>
    /// <param name="aType">After.</param>
    public void SetTransitionType(ETransitionType aType)
    {
        // Rejects the current type and any value not below the pattern texture count. Example:
        // with two pattern textures, Dot (1) passes and applies m_matTransitionMode[1].
        if (m_transitionType == aType || m_texTransitionPattern.Length <= (int)aType)
        {
            return;
        }

        m_transitionType = aType;

        transition.ChangeMaterial( m_matTransitionMode[ (int)aType ] );
    }

    /// <summary>
    /// トランジションの画像を変更
    /// </summary>
    /// <param name="aId">After.</param>
    public void SetTransitionId(int aId )
    {
        // Same check for pattern ids. With two textures, id 2 is ignored and id 1 applies the
        // second texture.
        if (m_transitionId == aId || m_texTransitionPattern.Length <= aId )
        {
            return;
        }

        m_transitionId = aId;

        transition.SetGradationTexture( m_texTransitionPattern[ aId ] );
    }

    /// <summary>
    /// トランジションをデフォルトの状態に設定.
    /// </summary>
    public void SetTransitionDefault()
    {
        this.SetTransitionType( ETransitionType.Fade );
        this.SetTransitionId( (int)ETransitionId.Simple );
    }

    /// <summary>
    /// 所要時間を変更
    /// </summary>
    /// <param name="aDuration">A duration.</param>
    public void SetDuration(float aDuration)
    {
        if (transition != null)
        {
            transition.duration = aDuration;
        }
    }

    /// <summary>
    /// 指定のPrefabからゲームオブジェクトを作成.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="name">Name.</param>
    private Type LoadObject<Type>(string name) where Type : MonoBehaviour
    {
        // Loads a prefab from Resources by path, instantiates it under this manager, and returns
        // its component of the requested type. Returns null when the prefab is missing. The
        // instance stays in the scene even if GetComponent finds no such component.
        GameObject obj = Resources.Load(name) as GameObject;

        if (obj == null)
        {
            return null;
        }

        GameObject child = Instantiate(obj) as GameObject;

        child.transform.parent = transform;

        return child.GetComponent<Type>();
    }

    /// <summary>
    /// Jumps straight to the covered state without an effect, so a following PlayOpenTransition
    /// passes its guard. No close listeners run, and no queued scene loads.
    /// </summary>
    public void SetStateBlackOut()
    {
        if (transition == null)
        {
            return;
        }

        m_transitionCanvas.SetActive( true );

        transition.SetStateBlackOut();
        isOpen = false;

        m_state = EState.CLOSE;
    }

    public void SetStateBlackOutWithColor( Color col  )
    {
        transition.SetColor( col  );
        SetStateBlackOut();
    }

    public void SetStateOpened()
    {
        if (transition == null)
        {
            return;
        }

        // An inactive canvas is taken to mean the screen is already open, and m_state is left
        // unchanged.
        if ( !m_transitionCanvas.activeSelf )
        {
            return;
        }

        transition.SetStateOpened();
        isOpen = true;
        m_state = EState.OPEN;

        m_transitionCanvas.SetActive( false );
    }
}
