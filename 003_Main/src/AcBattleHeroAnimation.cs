/*
 * Connects a hero model's Animator to timeline events. Events from the five serialized lists are
 * grouped by their anim string and sorted by time in a UniRx micro coroutine, and IsSorted is set
 * when that finishes. Update records each layer's state hash and normalized time. LateUpdate then
 * compares the newly evaluated Animator against that record, fires each event whose frame lies in
 * the span just played, and routes it through DoEvent to the receivers set from outside.
 * LateUpdate also eases the look-at IK weight toward its target and re-applies pending bone scale
 * overrides.
 */
#pragma warning disable 0414
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

public class AcBattleHeroAnimation : LcTimelineEvent
{
    //
    // インスペクタ設定
    //

    // 頭ボーン
    [SerializeField]
    public Transform m_transHead = null;

    // LookAtのターゲットボーン
    [SerializeField]
    public Transform m_transLookAt = null;

    //
    // プロパティ
    //
    public int HeroVariation { get { return heroVariation; } }
    public Transform HeadTransform { get { return m_transHead; } }                // 頭部
    public Transform LookAtTransform { get { return m_transLookAt; } }            // LookAt
    public RootMotion.FinalIK.FullBodyBipedIK BodyIK { get { return m_bodyIK; } }         // 体IK
    public RootMotion.FinalIK.GrounderFBBIK GrounderIK { get { return m_grounderIK; } }    // 足IK
    public RootMotion.FinalIK.LookAtIK LookIK { get { return m_lookIK; } }            // 視線IK
    public Animator AnimatorLink { get { return m_animator; } }                  // アニメ制御
    /// <summary>
    /// UpdateLookIK moves the solver weight toward this value a little each LateUpdate, so setting
    /// it never changes the weight at once.
    /// </summary>
    public float TargetLookIKWeight { get { return m_targetLookIKWeight; } set { m_targetLookIKWeight = value; } }   // 目標の視線ウェイト

    //
    // メンバ変数
    //

    // サブモジュール
    private AiBattleHeroAnimationEventReceiver m_eventReciever;                 // アニメーションイベント通知受取
    private AiBattleHeroFacialEventReceiver m_facialReceiver;                   // 顔アニメーションイベント通知受取
    private AiBattleHeroCustomEventReceiver m_customReceiver;                   // カスタムイベント通知受取
    private Animator m_animator = null;                                         // アニメ制御
    private RootMotion.FinalIK.FullBodyBipedIK m_bodyIK = null;                 // 体IK
    private RootMotion.FinalIK.GrounderFBBIK m_grounderIK = null;               // 足IK
    private RootMotion.FinalIK.LookAtIK m_lookIK = null;                        // 視線IK
    private AcGameBehaviour m_parentBehaviour = null;                           // 親となるオブジェクト.ポーズ状態の時はこちらを見て動作を停止する

    // 検知処理
    private float[] m_preAnimTimes;                                     // 前？アニメ時間
    private int[] m_preStateHash;                                       // 前？アニメハッシュ
    private float[] m_preNextAnimTimes;                                 // 前？遷移アニメ時間
    private int[] m_preNextStateHash;                                   // 前？遷移アニメハッシュ
    private bool[] m_isPreInTransition;                                 // 前？遷移中
    private AnimatorStateInfo[] m_preExecuteStateInfo;                  // 前？再生中のState情報
    private AnimationClip[] m_preExecuteClip;                           // 前？再生中のAnimationClip
    private int[] m_lastStateHash;                                      // 前回のState情報

    // 足音
    private Transform m_footTrans;                                      // 足音の発生位置

    // 視線IK
    private float m_lookIKWeight = 1.0f;                                // 視線IKのウェイト値
    private float m_targetLookIKWeight = 1.0f;                          // 目標の視線IKのウェイト値

    // Event
    private Dictionary<string, List<TimelineEvent>> m_dicEvents = new Dictionary<string, List<TimelineEvent>>();   // アニメーション番号から引く形のイベントデータ
    /// <summary>
    /// Start fills this with the first transform found for each name, plus the two camera entries.
    /// DoEvent and SetBoneScale resolve bone names through it, so before Start every lookup misses.
    /// </summary>
    private Dictionary<string, Transform> m_dicTransforms = new Dictionary<string, Transform>();                   // デバッグ用.プレイヤに取得できないトランスフォーム情報
    /// <summary>
    /// The key is a transform name. The array comes from GetComponentsInChildren on that transform,
    /// so it also holds spring bones on its descendants.
    /// </summary>
    private Dictionary<string, SpringBone[]> m_springBoneTransforms = new Dictionary<string, SpringBone[]>();       // スケールを変化させられる

    [SerializeField]
    public string ShortName = string.Empty;              // 略名

    [SerializeField]
    public List<HeroPosEvent> m_posEvents = new List<HeroPosEvent>();          // 座標イベント

    [SerializeField]
    public List<HeroTrgEvent> m_trgEvents = new List<HeroTrgEvent>();          // トリガーイベント

    [SerializeField]
    public List<HeroParamEvent> m_paramEvents = new List<HeroParamEvent>();    // パラメータイベント

    [SerializeField]
    public List<HeroFacialEvent> m_facialEvents = new List<HeroFacialEvent>();    // 表情パターンイベント

    [SerializeField]
    public List<HeroAttackEvent> m_attackEvents = new List<HeroAttackEvent>();    // 攻撃判定イベント

    /// <summary>
    /// -1 means no variation has been applied yet. SetHeroVariation only acts when the value
    /// differs from this.
    /// </summary>
    private int heroVariation = -1;

    // SetScale
    private class SetBoneWork
    {
        public Transform bone_trans;
        public Vector3 default_scale;
        public Vector3 scale;
        public SpringBone[] springBones;
    }
    
    /// <summary>
    /// Entries stay here until a reset-scale event removes them, and UpdateSetScaleBone re-applies
    /// them every LateUpdate.
    /// </summary>
    private List<SetBoneWork> m_setBoneWorkList = new List<SetBoneWork>();

    //
    // メソッド
    //
    // アニメーションイベントを再生状態に関わらず全取得
    // これで取得したものは独自で管理すること
    public List<TimelineEvent> GetAnimationEventList(string aAnimationName)
    {
        List<TimelineEvent> ret = null;
        m_dicEvents.TryGetValue(aAnimationName, out ret);
        return ret;
    }

    // Transformの名称から取得
    public Transform FindTransform(string aName)
    {
        Transform ret = null;
        if (m_dicTransforms.TryGetValue(aName, out ret)) {
        }
        return ret;
    }

    // 重複しているもの何度も追加されないように上書き
    public void SetBoneScale(string a_boneName, Vector3 a_scale)
    {
        Transform bone_trans = null;
        if (m_dicTransforms.TryGetValue(a_boneName, out bone_trans)) {

            int work_count = m_setBoneWorkList.Count;

            for (int i = 0; i < work_count; ++i) {
                if (m_setBoneWorkList[i].bone_trans == bone_trans) {
                    m_setBoneWorkList[i].scale = a_scale;
                    return;
                }
            }

            SpringBone[] springBones = null;
            m_springBoneTransforms.TryGetValue(a_boneName, out springBones);

            // bone_transにアタッチされているためケアがいる
            m_setBoneWorkList.Add(new SetBoneWork() { bone_trans = bone_trans, default_scale = bone_trans.localScale, scale = a_scale, springBones = springBones });
        }
    }

    /// <summary>
    /// Seconds into layer 0. During a crossfade it uses the destination state. The value is not
    /// wrapped for loops: normalizedTime 1.25 on a 2-second state gives 2.5.
    /// </summary>
    public float CurrentAnimationTime
    {
        get {
            AnimatorStateInfo state = (!m_animator.IsInTransition(0)) ? m_animator.GetCurrentAnimatorStateInfo(0) : m_animator.GetNextAnimatorStateInfo(0);
            // A state that has not started yet, or sits at normalized time zero, reports exactly
            // 0.
            if (state.normalizedTime <= Mathf.Epsilon) {
                return 0.0f;
            }

            // When the state reports infinite length, the first clip's length is used instead;
            // normalizedTime 0.5 on a 3-second clip gives 1.5.
            if (float.IsPositiveInfinity(state.length)) {
                AnimatorClipInfo[] clips = (!m_animator.IsInTransition(0)) ? m_animator.GetCurrentAnimatorClipInfo(0) : m_animator.GetNextAnimatorClipInfo(0);
                if (clips != null && clips.Length > 0) {
                    return state.normalizedTime * clips[0].clip.length;
                }
                else {
                    return 0.0f;
                }
            }
            else {
                return state.normalizedTime * state.length;
            }
        }
    }

    /// <summary>
    /// 親となるAcGameBehaviourをセット
    /// </summary>
    /// <param name="aParent">親</param>
    public void SetParentBehaviour(AcGameBehaviour aParent)
    {
        m_parentBehaviour = aParent;
    }

    /// <summary>
    /// アニメーションイベントの送信先のコンポーネントをセット.
    /// </summary>
    /// <param name="aReceiver"></param>
    public void SetEventReciver(AiBattleHeroAnimationEventReceiver aReceiver)
    {
        m_eventReciever = aReceiver;
    }

    /// <summary>
    /// 表情アニメーションイベントの送信先のコンポーネントをセット.
    /// </summary>
    /// <param name="aReceiver"></param>
    public void SetFacialReciver(AiBattleHeroFacialEventReceiver aReceiver)
    {
        m_facialReceiver = aReceiver;
    }

    /// <summary>
    /// カスタムイベントの送信先のコンポーネントをセット.
    /// </summary>
    /// <param name="aReceiver"></param>
    public void SetCustomReceiver(AiBattleHeroCustomEventReceiver aReceiver)
    {
        m_customReceiver = aReceiver;
    }

    /// <summary>
    /// FootStep再生用パラメータ送信
    /// </summary>
    /// <param name="aFootTrans"></param>
    public void SetFootstepParam(Transform aFootTrans)
    {
        m_footTrans = aFootTrans;
    }

    // サンプル用：Attack
    public void SendEvent()
    {
        if (m_eventReciever != null) {
            m_eventReciever.SendAttack(1.0f, 0);
        }
    }

    // サンプル用：SE
    public void SE(string name)
    {
        if (m_eventReciever != null) {
            m_eventReciever.SendSE(name);
        }
    }

    // サンプル用：Effect
    public void Effect(string name)
    {
        if (m_eventReciever != null) {
            m_eventReciever.SendEffect(name);
        }
    }

    // サンプル用：Atr
    public void Attack(string name)
    {
        if (m_eventReciever != null) {
            m_eventReciever.SendAttack(1.0f, 0);
        }
    }

    // サンプル用：Emit
    public void Emitter(string name)
    {
        if (m_eventReciever != null) {
            m_eventReciever.SetEmitterPos(name);
        }
    }
    public void NewEvent()
    {
    }

    // サンプル用：表情アニメーションイベントの送信
    public void Face(int aId)
    {
        if (m_facialReceiver != null) {
            m_facialReceiver.SendFacial(aId, 0);
        }
    }

    // サンプル用：表情アニメーションイベントのリセット
    public void FaceReset()
    {
        if (m_facialReceiver != null) {
            m_facialReceiver.ResetFacial(0);
        }
    }

    // サンプル用：表情アニメーションイベントのデフォルト送信
    public void FaceDefault(int aId)
    {
        if (m_facialReceiver != null) {
            m_facialReceiver.SendFacialDefault(aId, 0);
        }
    }

    // サンプル用：表情アニメーションイベントのデフォルトを一度だけ送信
    public void FaceDefaultOnce(int aId)
    {
        if (m_facialReceiver != null) {
            m_facialReceiver.SendFacialDefaultOnce(aId, 0);
        }
    }

    /// <summary>
    /// Orders events by ascending time. Equal times compare as 0, and List.Sort is not stable, so
    /// events that share a time may end up in any order.
    /// </summary>
    private static int TimelineEventCompare(TimelineEvent x, TimelineEvent y)
    {
        if (x.time < y.time) {
            return -1;
        }
        else if (x.time > y.time) {
            return 1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// The list for an anim name is created the first time an event with that name arrives, so only
    /// names that have events get keys.
    /// </summary>
    private void _groupEventByAnim(TimelineEvent ev)
    {
        List<TimelineEvent> list = null;
        if (!m_dicEvents.TryGetValue(ev.anim, out list)) {
            list = new List<TimelineEvent>();
            m_dicEvents.Add(ev.anim, list);
        }
        list.Add(ev);
    }

    /// <summary>
    /// All five lists are grouped in one pass without yielding. Only the per-list sorts are spread
    /// over frames. A negative limit means it never yields.
    /// </summary>
    private System.Collections.IEnumerator GroupingTimelineEventCoroutine(float frameTimeLimitSeconds)
    {
        // 各タイムラインイベントをアニメーション名でグループ化
        float previousTime = Time.realtimeSinceStartup;
        for (int i = 0; i < m_posEvents.Count; ++i) {
            _groupEventByAnim(m_posEvents[i]);
        }
        for (int i = 0; i < m_trgEvents.Count; ++i) {
            _groupEventByAnim(m_trgEvents[i]);
        }
        for (int i = 0; i < m_paramEvents.Count; ++i) {
            _groupEventByAnim(m_paramEvents[i]);
        }
        for (int i = 0; i < m_facialEvents.Count; ++i) {
            _groupEventByAnim(m_facialEvents[i]);
        }
        for (int i = 0; i < m_attackEvents.Count; ++i) {
            _groupEventByAnim(m_attackEvents[i]);
        }
        // とにかく全部配置するタイプのタイムラインでは負荷が高いので、コルーチンを挟むことで処理を緩和する
        foreach (var list in m_dicEvents.Values) {
            list.Sort(TimelineEventCompare);
            float currentTime = Time.realtimeSinceStartup;
            // Checked after each sort. With a 0.1 limit, once 0.1 seconds of real time have passed
            // since the last yield, the rest waits for the next frame, and the timer restarts from
            // that point.
            if (frameTimeLimitSeconds >= 0.0f && currentTime - previousTime >= frameTimeLimitSeconds) {
                yield return null;
                previousTime = currentTime;
            }
        }
    }

    //
    // 初期化Awake()
    //
    void Awake()
    {
        // 要素取得
        m_animator = GetComponent<Animator>();
        // Any of these IK components may be missing. Only the look-at one is used in this class,
        // and it is null-checked.
        m_bodyIK = GetComponent<RootMotion.FinalIK.FullBodyBipedIK>();
        m_grounderIK = GetComponent<RootMotion.FinalIK.GrounderFBBIK>();
        m_lookIK = GetComponent<RootMotion.FinalIK.LookAtIK>();
        if (m_lookIK != null) {
            // Both the current and the target weight start from the solver's own value, so the
            // first blend does not jump.
            m_lookIKWeight = m_targetLookIKWeight = m_lookIK.solver.IKPositionWeight;
        }

        // 各カスタムイベント要素ソート
        {
            // The Animator is used here and in every update without a null check, so one must sit
            // on the same GameObject.
            int layerCount = m_animator.layerCount;

            m_preAnimTimes = new float[layerCount];
            m_preStateHash = new int[layerCount];
            m_preNextAnimTimes = new float[layerCount];
            m_preNextStateHash = new int[layerCount];
            m_isPreInTransition = new bool[layerCount];
            m_preExecuteClip = new AnimationClip[layerCount];
            m_preExecuteStateInfo = new AnimatorStateInfo[layerCount];
            m_lastStateHash = new int[layerCount];

            for (int i = 0; i < layerCount; ++i) {
                m_preAnimTimes[i] = 0.0f;
                m_preStateHash[i] = 0;
                m_preNextAnimTimes[i] = 0.0f;
                m_preNextStateHash[i] = 0;
                m_isPreInTransition[i] = false;
                m_preExecuteClip[i] = null;
                m_lastStateHash[i] = 0;
            }

            // 処理負荷がきつすぎるのでコルーチンを生成する
            if (gameObject.name.Contains("st_00")) {    // マスター用モデルはフレーム分割せずにソートする
                // The coroutine emits once when it completes, and that emission sets IsSorted.
                Observable.FromMicroCoroutine(() => GroupingTimelineEventCoroutine(-1.0f)).Subscribe(_ => IsSorted = true);
            }
            else {
                Observable.FromMicroCoroutine(() => GroupingTimelineEventCoroutine(0.1f)).Subscribe(_ => IsSorted = true);
            }
        }
    }

    /// <summary>
    /// Animationイベントのソートが終わったかどうか
    /// バトル中のアニメーション再生は⇒Awake⇒LateStart終了までは再生制限が必要
    /// </summary>
    public bool IsSorted { get; private set; }


    //
    // 後期初期化Start()
    //
    void Start()
    {
        // デバッグ用のトランスフォーム取得
        Transform[] trans_list = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans_list.Length; ++i) {
            // The first child with a given name is kept; later ones with the same name are
            // skipped.
            if (!m_dicTransforms.ContainsKey(trans_list[i].name)) {
                m_dicTransforms.Add(trans_list[i].name, trans_list[i]);
            }

            // スケールオペレート用のスプリングボーンだけキャッシュ
            SpringBone[] springBones = trans_list[i].GetComponentsInChildren<SpringBone>();
            if (springBones != null && springBones.Length > 0) {
                m_springBoneTransforms.Add(trans_list[i].name, springBones);
            }
        }

        if (Singleton<AcBattleController>.IsValid) {
            // These are added after the children, so Add throws if a child is already named
            // "BattleCamera" or "Camera".
            m_dicTransforms.Add("BattleCamera", AcBattleController.GetBattleAnimationCameraTransform());
            m_dicTransforms.Add("Camera", AcBattleController.GetBattleCameraBaseTransform());
        }

        // 視線の目標は親IKを外して別で管理する
        if (m_transLookAt != null) {
            // Unparenting keeps the target's world position, but it stops following the body, so
            // whatever drives it must move it directly.
            m_transLookAt.SetParent(null);
        }
    }

    /// <summary>
    /// Runs before the Animator evaluates, so it snapshots last frame's state for UpdateEvent to
    /// compare against in LateUpdate.
    /// </summary>
    void Update()
    {
        // 再生状態更新
        int layerCount = m_animator.layerCount;
        for (int i = 0; i < layerCount; ++i) {
            AnimatorStateInfo current = m_animator.GetCurrentAnimatorStateInfo(i);
            // 再生状態
            if (current.shortNameHash != m_preStateHash[i]) {
                // もし次で予約していたのと取得が合っていればアニメーションの時間が飛んでないのでそのまま数値を維持する
                if (m_preNextStateHash[i] == current.shortNameHash) {
                    m_preAnimTimes[i] = m_preNextAnimTimes[i];
                }
                // そうでない時はアニメーションの時間をリセットする
                else {
                    m_preAnimTimes[i] = 0.0f;
                }
                // ハッシュを今の物に合わせる
                m_preStateHash[i] = current.shortNameHash;
                m_preNextAnimTimes[i] = 0.0f;
                m_preNextStateHash[i] = 0;
            }
            else if (m_preAnimTimes[i] <= current.normalizedTime + Mathf.Epsilon) {
                // 判定に合うなら経過を保存する
                m_preAnimTimes[i] = current.normalizedTime;
            }
            else {
                // その他条件に合わないケースはリセットする
                m_preAnimTimes[i] = 0.0f;
            }

            // 遷移状態
            if (m_animator.IsInTransition(i)) {
                AnimatorTransitionInfo trans = m_animator.GetAnimatorTransitionInfo(i);
                AnimatorStateInfo next = m_animator.GetNextAnimatorStateInfo(i);
                // 再生状態
                if (next.shortNameHash != m_preNextStateHash[i] && next.shortNameHash != current.shortNameHash) {
                    m_preNextAnimTimes[i] = 0.0f;
                    m_preNextStateHash[i] = next.shortNameHash;
                }
                else if (m_preNextAnimTimes[i] <= next.normalizedTime + Mathf.Epsilon) {
                    // 判定に合うなら経過を保存する
                    m_preNextAnimTimes[i] = next.normalizedTime;
                }
                else {
                    // その他条件に合わないケースはリセットする
                    m_preNextAnimTimes[i] = 0.0f;
                }

                // どっちのステートも検知できた時は「Any State」を経由していると判定する
                m_isPreInTransition[i] = trans.anyState;
            }
            else {
                // ハッシュを今の物に合わせる
                m_preNextStateHash[i] = current.shortNameHash;
                m_isPreInTransition[i] = false;
            }
        }
    }

    /// <summary>
    /// The parent behaviour's deltaTime is used when a parent is set, so this class follows its
    /// pause state. Scale overrides run last so they replace the pose written this frame.
    /// </summary>
    void LateUpdate()
    {
        float dt = (m_parentBehaviour != null) ? m_parentBehaviour.deltaTime : AcGameTimer.Game.deltaTime;
        UpdateLookIK(dt);
        UpdateEvent(dt);
        UpdateSetScaleBone();
    }

    // 視線IKの更新
    private void UpdateLookIK(float dt)
    {
        if (m_lookIK == null) {
            return;
        }
        
        float inter = AcBattleParam.HERO_LOOKIK_WEIGHT_INTER;
        // The blend uses the delta time passed in, so the weight change follows the parent's
        // clock.
        m_lookIKWeight = AcGameUtility.CalcInterpolation(m_lookIKWeight, m_targetLookIKWeight, inter, dt);

        m_lookIK.solver.IKPositionWeight = m_lookIKWeight;
    }

    /// <summary>
    /// イベントに関する挙動の管理
    /// </summary>
    private void UpdateEvent(float dt)
    {
        int layerCount = m_animator.layerCount;
        for (int i = 0; i < layerCount; ++i) {
            AnimatorStateInfo current = m_animator.GetCurrentAnimatorStateInfo(i);

            // State変更による終了処理呼び出し
            if (current.shortNameHash != m_preStateHash[i]) {
                // 遷移最中以外は前にあったアニメーションの終盤を流し込む
                if (!m_isPreInTransition[i] && m_preExecuteClip[i] != null) {
                    // Example: previous time 0.95, dt 0.033, length 1.0 gives a new time of 0.983
                    // and a pass of 0.033. For a looped state whose normalized time is already
                    // past 1, the cap at 1 makes the pass negative, so nothing is flushed.
                    float new_time = Mathf.Min(1.0f, m_preAnimTimes[i] + dt / m_preExecuteStateInfo[i].length);
                    float pret = m_preAnimTimes[i];
                    float pass_time = new_time - pret;
                    if (pass_time > Mathf.Epsilon) {
                        // イベント発動に必要な要素を詰める
                        this.UpdateEvent(ref m_preExecuteStateInfo[i], m_preExecuteClip[i], new_time, pret, pass_time);
                    }
                }

                // State変更のコールバック
                if (m_lastStateHash[i] != current.shortNameHash && OnChangeState != null) {
                    m_lastStateHash[i] = current.shortNameHash;

                    OnChangeState(i, current);
                }
            }

            // 基本情報
            float time_ = current.normalizedTime;
            float preT = m_preAnimTimes[i];
            float pTime = time_ - preT;
            // Events fire only when the normalized time moved forward by more than epsilon since
            // the recorded value. A time that went backwards, as on the first frame after a state
            // change, fires nothing here.
            if (pTime > Mathf.Epsilon) {
                AnimatorClipInfo[] anmClipInf = m_animator.GetCurrentAnimatorClipInfo(i);
                AnimationClip clip = GetMostWeightAnimationClip(anmClipInf);
                if (clip != null) {
                    // イベント発動に必要な要素を詰める
                    this.UpdateEvent(ref current, clip, time_, preT, pTime);
                }

                // 最終アニメステートを保存する
                m_preAnimTimes[i] = time_;
                // The clip and state stored here are what the flush above uses when this layer
                // later changes state.
                m_preExecuteClip[i] = clip;
                m_preExecuteStateInfo[i] = current;
            }

            // 同じくクロスフェードで遷移中か否か
            if (m_animator.IsInTransition(i)) {
                AnimatorStateInfo next = m_animator.GetNextAnimatorStateInfo(i);

                // State変更のコールバック
                if (m_lastStateHash[i] != next.shortNameHash && OnChangeState != null) {
                    m_lastStateHash[i] = next.shortNameHash;

                    OnChangeState(i, next);
                }

                // A destination is handled only after Update has recorded it, so a crossfade that
                // begins this frame fires its events from the next frame on.
                if (next.shortNameHash == m_preNextStateHash[i]) {
                    float time2_ = next.normalizedTime;
                    float preT2 = m_preNextAnimTimes[i];
                    float pTime2 = time2_ - preT2;
                    if (pTime2 > Mathf.Epsilon) {
                        // ここのhashで確実に遷移中発動確定の判定は実行していない
                        if (m_preStateHash[i] != next.shortNameHash) {
                            AnimatorClipInfo[] anmClipInf = m_animator.GetNextAnimatorClipInfo(i);
                            AnimationClip clip = GetMostWeightAnimationClip(anmClipInf);
                            if (clip != null) {
                                // イベント発動に必要な要素を詰める
                                this.UpdateEvent(ref next, clip, time2_, preT2, pTime2);
                            }
                        }

                        // 遷移先の経過を保存する
                        m_preNextAnimTimes[i] = time2_;
                    }
                }
            }
        }
    }

    // イベント発動処理
    private void UpdateEvent(ref AnimatorStateInfo info, AnimationClip clip, float cur_time, float pre_time, float pass_time)
    {
        List<TimelineEvent> evList = this.GetAnimationEventList(clip.name);
        if (evList == null) {
            return;
        }
        // preTime is the position within the current loop. prevTime is the total unwrapped
        // position. isLoop is true when a looping state's position within the loop went backwards,
        // meaning it wrapped.
        float preTime = (pre_time % 1.0f) * info.length;
        float prevTime = pre_time * info.length;
        bool isLoop = info.loop && preTime > (cur_time % 1.0f) * info.length;
        // Frames per state-second. Example: a 2-second clip at 30 fps in a 1-second state gives
        // 60, so a pass of 0.1 is 6 frames.
        float frameRate = (clip.length / info.length) * clip.frameRate;
        float passTimeFrame = pass_time * info.length * frameRate;
        preTime *= frameRate;
        prevTime *= frameRate;
        for (int ii = evList.Count, num = 0; num < ii; ++num) {
            TimelineEvent now = evList[num];

            // 一度だけ発動するタイプのイベントはループしているかしてないかにかかわらず即時に発動し、ループ判定に引っかかることはない
            if (now.IsEventFlag(EventFlag.Once)) {
                // Using the unwrapped position means a 30-frame loop with a Once event at frame 10
                // fires only in the first cycle, since later windows start at frame 30 or beyond.
                float prev = prevTime;
                if (now.time > prev - Mathf.Epsilon && now.time - prev <= passTimeFrame - Mathf.Epsilon) {
                    // 条件を満たすので発動
                    this.DoEvent(now);
                }
            }
            else {
                // 範囲を満たしているので発動
                float prev = preTime;
                if (now.time > prev - Mathf.Epsilon && now.time - prev <= passTimeFrame - Mathf.Epsilon) {
                    // 条件を満たすので発動
                    this.DoEvent(now);
                }
                // ループしたときは追加で加算を挟む
                if (isLoop) {
                    // After a wrap, the window is shifted back one cycle. Example: 30-frame loop,
                    // previous frame 27, 6 frames passed: the first window is 27 to 33 and the
                    // shifted one is -3 to 3, which catches an event at frame 2.
                    prev = preTime - info.length * frameRate;
                    if (now.time > prev - Mathf.Epsilon && now.time - prev <= passTimeFrame - Mathf.Epsilon) {
                        // 条件を満たすので発動
                        this.DoEvent(now);
                    }
                }
            }
        }
    }

    // 一番ウェイトの高いAnimationClipの取得
    public static AnimationClip GetMostWeightAnimationClip(AnimatorClipInfo[] clips)
    {
        if (clips == null || clips.Length <= 0) {
            return null;
        }

        int max_weight_index = 0;
        for (int i = 1; i < clips.Length; ++i) {
            if (clips[max_weight_index].weight < clips[i].weight){
                max_weight_index = i;
            }
        }
        return clips[max_weight_index].clip;
    }

    // イベント諸々はここから呼び出す
    private void DoEvent(TimelineEvent aEvent)
    {
        switch (aEvent.type) {
        case TimelineEvent.TYPE_SE:
            if (m_eventReciever != null) {
                HeroPosEvent ev = aEvent as HeroPosEvent;
                Transform baseTrans = null;
                if (!string.IsNullOrEmpty(ev.base_bone)) {
                    baseTrans = this.FindTransform(ev.base_bone);
                }
                if (ev != null) {
                    string name = ev.name;
                    // SE events whose name starts with "vo_" are sent as voice instead, and their
                    // base bone and offset are not used.
                    if(name.StartsWith("vo_")) {
                        m_eventReciever.SendVoice(name, ev.group_id, ev.flag);
                    }
                    else {
                        m_eventReciever.SendSE(baseTrans, name, ev.pitch, ev.group_id, ref ev.offset, ev.is_attach, ev.flag);
                    }
                }
            }
            break;
        case TimelineEvent.TYPE_VOICE:
            if (m_eventReciever != null) {
                HeroPosEvent ev = aEvent as HeroPosEvent;
                if (ev != null) {
                    m_eventReciever.SendVoice(ev.name, ev.group_id, ev.flag);
                }
            }
            break;
        case TimelineEvent.TYPE_EFFECT:
        case TimelineEvent.TYPE_SKILL_EFFECT:
            if (m_eventReciever != null) {
                HeroPosEvent ev = aEvent as HeroPosEvent;
                // Effects whose quality level is not enabled are dropped and leave DoEvent at
                // once.
                if (!AcConfigParam.IsEnableQualityLevel((int)ev.quality_level)) {
                    return;
                }

                Transform baseTrans = null;
                if(!string.IsNullOrEmpty(ev.base_bone)) {
                    baseTrans = this.FindTransform(ev.base_bone);
                }
                if (ev != null) {
                    if (aEvent.type == TimelineEvent.TYPE_EFFECT) {
                        m_eventReciever.SendEffect(baseTrans, ev.name, ref ev.offset, ref ev.offrot, ref ev.offscale, ev.particle_scale, ev.is_attach, ev.attach_type, ev.flag, ev.override_id);
                    }
                    else {
                        m_eventReciever.SendSkillEffect(baseTrans, ev.name, ref ev.offset, ref ev.offrot, ref ev.offscale, ev.particle_scale, ev.is_attach, ev.attach_type, ev.flag, ev.override_id);
                    }
                }
            }
            break;
        case TimelineEvent.TYPE_ATTACK:
            if (m_eventReciever != null) {
                HeroAttackEvent ev = aEvent as HeroAttackEvent;
                if (ev != null) {
                    m_eventReciever.SendAttack(ev.atk_rate, ev.atk_attr);
                }
                else {
                    // An attack event that is not a HeroAttackEvent is still sent, with rate 1 and
                    // attribute 0.
                    m_eventReciever.SendAttack(1.0f, 0);
                }
            }
            break;
        case TimelineEvent.TYPE_SKILL:
            if (m_eventReciever != null) {
                HeroParamEvent ev = aEvent as HeroParamEvent;
                if (ev != null) {
                    // For a parameter event, the first integer parameter is the skill index, sent
                    // with rate 1 and attribute 0.
                    m_eventReciever.SendSkill(ev.i_param[0], 1.0f, 0);
                }
                else {
                    HeroAttackEvent atk = aEvent as HeroAttackEvent;
                    if (atk != null)
                        m_eventReciever.SendSkill(atk.skill_index, atk.atk_rate, atk.atk_attr);
                }
            }
            break;
        case TimelineEvent.TYPE_TRIGGER_LENGTH:
        case TimelineEvent.TYPE_TRIGGER_CURVE_FLOAT3:
        case TimelineEvent.TYPE_TRIGGER_CURVE_QUATERNION:
        case TimelineEvent.TYPE_TRIGGER_CURVE_COLOR:
        case TimelineEvent.TYPE_TRIGGER_CURVE_FACIAL:
        case TimelineEvent.TYPE_TRIGGER_CURVE_FLOAT:
        case TimelineEvent.TYPE_TRIGGER_CURVE_FLOAT4:
            if (m_eventReciever != null) {
                HeroTrgEvent ev = aEvent as HeroTrgEvent;
                m_eventReciever.SendTrg(ev);
            }
            break;
        case TimelineEvent.TYPE_FOOTSTEP:
            if (m_eventReciever != null) {
                Vector3 pos = Vector3.zero;
                // The foot transform comes from SetFootstepParam, and the position passed by
                // reference always starts as the zero vector.
                m_eventReciever.SendFootStepSE(m_footTrans, ref pos);
            }
            break;
        case TimelineEvent.TYPE_FACIAL:
        case TimelineEvent.TYPE_DEFFACIAL:
            if(m_facialReceiver != null) {
                HeroFacialEvent ev = aEvent as HeroFacialEvent;
                if (ev != null) {
                    switch (ev.set_type) {
                        case HeroFacialEvent.Type.Set:
                            m_facialReceiver.SendFacial(ev.facial_id, ev.face_index); 
                            break;

                        case HeroFacialEvent.Type.Reset:
                            m_facialReceiver.ResetFacial(ev.face_index);
                            break;

                        case HeroFacialEvent.Type.Default:
                            m_facialReceiver.SendFacialDefault(ev.facial_id, ev.face_index);
                            break;

                        case HeroFacialEvent.Type.DefOnce:
                            m_facialReceiver.SendFacialDefaultOnce(ev.facial_id, ev.face_index);
                            break;
                    }
                }
            }
            break;
        case TimelineEvent.TYPE_SETSCALE_BONE:
            {
                HeroParamEvent ev = (aEvent as HeroParamEvent);
                if (ev != null) {
                    // The first string parameter names the bone, and the first three float
                    // parameters are the x, y and z scale.
                    SetBoneScale(ev.s_param[0], new Vector3(ev.f_param[0], ev.f_param[1], ev.f_param[2]));
                }
            }
            break;
        case TimelineEvent.TYPE_RESET_SETSCALE_BONE:
            {
                HeroParamEvent ev = (aEvent as HeroParamEvent);
                if(ev != null) {
                    Transform bone_trans = null;
                    if (m_dicTransforms.TryGetValue(ev.s_param[0], out bone_trans)) {
                        int len = m_setBoneWorkList.Count;
                        // The loop runs backwards so that RemoveAt does not shift entries that
                        // have not been visited yet. The spring bones are also given back the
                        // default scale.
                        for (int i = len - 1; i >= 0; --i) {
                            SetBoneWork work = m_setBoneWorkList[i];
                            if (work.bone_trans == bone_trans) {
                                work.bone_trans.localScale = work.default_scale;
                                if (work.springBones != null) {
                                    for (int kk = 0; kk < work.springBones.Length; ++kk) {
                                        work.springBones[kk].UpdateScale(work.default_scale);
                                    }
                                }
                                m_setBoneWorkList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            break;
        case TimelineEvent.TYPE_CUSTOM:
            if (m_customReceiver != null) {
                HeroParamEvent ev = aEvent as HeroParamEvent;
                if (ev != null) {
                    m_customReceiver.SendCustom(ev.command, ev.s_param, ev.i_param, ev.f_param);
                }
            }
            break;
        }
    }

    // スケールオペレーション呼び出し
    private void UpdateSetScaleBone()
    {
        int len = m_setBoneWorkList.Count;
        for (int i = 0; i < len; ++i) {
            // lateupdateの時点で再設定が必要になるためこう対処している
            SetBoneWork work = m_setBoneWorkList[i];
            work.bone_trans.localScale = work.scale;
            if (work.springBones != null) {
                for (int k = 0; k < work.springBones.Length; ++k) {
                    work.springBones[k].UpdateScale(work.scale);
                }
            }
        }
    }

    // 毛色・肌色の差分違い変化用
    public void SetHeroVariation(int variation)
    {
        if (heroVariation != variation) {
            foreach (var obj in m_posEvents) {
                if (obj.type == TimelineEvent.TYPE_EFFECT || obj.type == TimelineEvent.TYPE_SKILL_EFFECT) {
                    obj.name = obj.name.Replace("{variation}", variation.ToString("D2"));
                }
            }
            heroVariation = variation;
        }
    }

    // アニメーション再生状態変更通知
    public Action<int, AnimatorStateInfo> OnChangeState;
}
