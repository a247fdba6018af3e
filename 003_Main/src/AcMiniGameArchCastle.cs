using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class AcMiniGameArchCastle : AcMiniGameBase
{

  [SerializeField] float m_gridSize = 64f;
  [SerializeField] float m_scrollSpeed = 512f;

  [SerializeField] float m_startCreatePos = 1024f;
  [SerializeField] float m_offsetCreatePos = 704f;
  [SerializeField] int m_addScorePerFrame = 1;

  [SerializeField] RectTransform m_floorBlockImageTrans = null;
  [SerializeField] RectTransform m_StageRootTrans = null;
  [SerializeField] RectTransform m_EnemyRootTrans = null;

  [SerializeField] float m_createNoneProbability = 0.4f;
  [SerializeField] float m_createWallProbability = 0.4f;
  [SerializeField] float m_createFloatProbability = 0.4f;

  [SerializeField] AcMiniGameArchCastleHero m_hero = null;

  [SerializeField] bool m_isCreateWall = false;

  [SerializeField] GameObject m_prefabWall = null;
  [SerializeField] GameObject m_prefabFloatBlock = null;

  [SerializeField] List<EnemyInfo> m_enemyInfoList = new List<EnemyInfo>();

  [SerializeField] Text m_textScore = null;
  [SerializeField] Text m_textHiScore = null;
  [SerializeField] List<Text> m_textRankingScore = null;
  [SerializeField] CanvasGroup m_canvasGroupTitle = null;
  [SerializeField] GameObject m_textDemoPlay = null;
  [SerializeField] GameObject m_textPressAnyKeyToStart = null;
  [SerializeField] GameObject m_textGameOver = null;
  [SerializeField] GameObject m_textRanking = null;

  float m_scrollPos = 0f;
  int m_score = 0;
  int m_hiscore = 0;
  const int MAX_RANKING_COUNT = 5;

  List<ScoreWork> m_scoreList = null;

  const string NAME_CHAR_LIST = "ABCDEFGHIJKLMNOPQRSTUVWXYZ.?!-_　戻終";
  const float NAME_FONT_SIZE = 36f;

  int m_nameEntryRank = -1;
  float m_NameEntryTimer = 0f;
  bool m_isNameEntryEnd = false;

  uTweener[] m_titleTweeners = null;

  List<AcMiniGameArchCastleBlock> m_stageBlockList = new List<AcMiniGameArchCastleBlock>();
  List<AcMiniGameArchCastleBlock> m_floatBlockList = new List<AcMiniGameArchCastleBlock>();
  Dictionary<EnemyInfo, EnemyWork> m_enemyList = new Dictionary<EnemyInfo, EnemyWork>();
  float m_lastCreateWallPos = 0f;
  bool m_isCreateEnemy = false;

  public void Start()
  {
    m_lastCreateWallPos = m_startCreatePos * m_StageRootTrans.lossyScale.x;

    m_scoreList = AcSave.LoadArchCastleRanking();

    m_titleTweeners = m_canvasGroupTitle.gameObject.GetComponents<uTweener>();

    //  各パーツの生成
    const int MAX_BLOCK_COUNT = 10;
    for (int i = 0; i < MAX_BLOCK_COUNT; i++)
    {
      var obj = Object.Instantiate(m_prefabWall);
      var body = obj.GetComponent<AcMiniGameArchCastleBlock>();
      if (body == null)
      {
        Object.Destroy(obj);
      }
      else
      {
        body.SetParentTrans(m_StageRootTrans);
        body.gameObject.SetActive(false);
        m_stageBlockList.Add(body);
      }
      var objFloat = Object.Instantiate(m_prefabFloatBlock);
      var bodyFloat = objFloat.GetComponent<AcMiniGameArchCastleBlock>();
      if (bodyFloat == null)
      {
        Object.Destroy(objFloat);
      }
      else
      {
        bodyFloat.SetParentTrans(m_StageRootTrans);
        bodyFloat.gameObject.SetActive(false);
        m_floatBlockList.Add(bodyFloat);
      }
    }

    for (int i = 0, max = m_enemyInfoList.Count; i < max; i++)
    {
      var info = m_enemyInfoList[i];
      var work = new EnemyWork();
      m_enemyList.Add(info, work);

      const int MAX_ENEMY_COUNT = 3;
      for (int j = 0; j < MAX_ENEMY_COUNT; j++)
      {
        var obj = Object.Instantiate(info.prefab);
        var body = obj.GetComponent<AcMiniGameArchCastleEnemy>();
        if (body == null)
        {
          Object.Destroy(obj);
        }
        else
        {
          body.SetParentTrans(m_EnemyRootTrans);
          body.gameObject.SetActive(false);
          work.enemys.Add(body);
        }
      }
    }

    m_textDemoPlay.SetActive(false);
    EnableTitle();
    m_textGameOver.SetActive(false);
    m_textRanking.SetActive(false);
  }

  public override void onEnable()
  {
    if (m_coroutine != null)
    {
      StartCoroutine(m_coroutine);
    }
  }

  public override void onFixedUpdate(float dt)
  {
    switch (m_state)
    {
      case State.WaitStart:
        if (IsTrigOffAny() && m_textPressAnyKeyToStart.activeSelf)
        {
          m_state = State.Game;
          m_textPressAnyKeyToStart.SetActive(false);
          m_coroutine = StateHideTitle();
          StartCoroutine(m_coroutine);
        }
        break;
      case State.Game:
        UpdateObj(dt);
        UpdateHero(dt);
        m_score += m_addScorePerFrame;
        {
          int aDigit = Mathf.Max(6, m_score.GetDigit());
          m_textScore.text = StringBufferTemporary.Sbt.ToString(m_score, aDigit);
        }
        if (m_hero.IsDead)
        {
          m_textGameOver.SetActive(true);
          m_state = State.GameOver;
          m_stateCounter = 0;
          UpdateRankingWork();
        }
        break;
      case State.GameOver:
        UpdateHero(dt);
        m_stateCounter++;
        if (m_stateCounter > 120)
        {
          m_stateCounter = 0;
          m_textGameOver.SetActive(false);
          m_textRanking.SetActive(true);
          m_state = State.Ranking;
          m_isNameEntryEnd = false;
          m_NameEntryTimer = 0f;
        }
        break;
      case State.Ranking:
        UpdateNameEntry(dt);
        m_stateCounter++;
        var is_not_name = !m_isNameEntryEnd;
        var time_out = is_not_name ? 180 : 30;
        if (m_stateCounter > time_out)
        {
          ResetGame();
          m_state = State.WaitStart;
        }
        break;
    }
  }

  void ResetGame()
  {
    if (m_score > m_hiscore)
    {
      int aDigit = Mathf.Max(6, m_score.GetDigit());
      m_textHiScore.text = StringBufferTemporary.Sbt.i + "Hi Score " + StringBufferTemporary.Sbt.ToStringBuilder(m_score, aDigit);
      m_hiscore = m_score;
    }
    m_scrollPos = 0f;
    m_lastCreateWallPos = m_startCreatePos * m_StageRootTrans.lossyScale.x;

    m_useBlockIndex = m_usedBlockCount = m_useFloatBlockIndex = m_usedFloatBlockCount = 0;

    m_score = 0;
    m_textScore.text = StringBufferTemporary.Sbt.ToString(m_score, 6);

    m_textDemoPlay.SetActive(false);
    EnableTitle();
    if (m_titleTweeners != null)
    {
      for (int i = 0, max = m_titleTweeners.Length; i < max; i++)
      {
        m_titleTweeners[i].RePlayCustom(PlayDirection.Forward);
      }
    }
    m_textGameOver.SetActive(false);
    m_textRanking.SetActive(false);

    //  各パーツの再生成
    const int MAX_BLOCK_COUNT = 10;
    for (int i = 0; i < MAX_BLOCK_COUNT; i++)
    {
      var body = m_stageBlockList[i];
      body.gameObject.SetActive(false);
    }
    for (int i = 0; i < MAX_BLOCK_COUNT; i++)
    {
      var body = m_floatBlockList[i];
      body.gameObject.SetActive(false);
    }
    m_isCreateEnemy = false;
    for (int i = 0, max = m_enemyInfoList.Count; i < max; i++)
    {
      var info = m_enemyInfoList[i];
      EnemyWork work;
      if (!m_enemyList.TryGetValue(info, out work) || work == null) { continue; }

      work.useCount = work.useIndex = 0;
      for (int j = 0; j < work.enemys.Count; j++)
      {
        var body = work.enemys[j];
        body.ResetGame();
        body.gameObject.SetActive(false);
      }
    }

    m_hero.ResetGame();
    m_state = State.WaitStart;
  }

  void UpdateObj(float dt)
  {
    var scroll_dist = m_scrollSpeed * dt;
    m_scrollPos += scroll_dist * m_StageRootTrans.lossyScale.x;

    //  床
    RectTransform trans = m_floorBlockImageTrans;
    float limitOvr = (-trans.sizeDelta).x * trans.localScale.x * 0.5f;
    Vector2 pos = trans.anchoredPosition;
    pos.x -= scroll_dist;
    if (pos.x < limitOvr)
    {
      pos.x = pos.x - limitOvr;
    }
    trans.anchoredPosition = pos;

    //  壁・浮遊床
    UpdateFloor(-scroll_dist);
    //  敵
    UpdateEnemy(-scroll_dist);

    //  オブジェクト生成
    CheckCreateNewObj(pos.x);
  }

  int m_useBlockIndex = 0;  //  次に使うインデックス
  int m_usedBlockCount = 0;

  int m_useFloatBlockIndex = 0;  //  次に使うインデックス
  int m_usedFloatBlockCount = 0;

  void UpdateFloor(float aScrollDist)
  {
    int overCount = 0;
    const int MAX_BLOCK_COUNT = 10;
    //  使用している分のスクロール移動
    for (int i = 0; i < m_usedBlockCount; i++)
    {
      int index = (m_useBlockIndex - 1 - i + MAX_BLOCK_COUNT) % MAX_BLOCK_COUNT;
      var block = m_stageBlockList[index];
      block.Move(aScrollDist);

      if (block.PosX < -m_gridSize * 4)
      {
        overCount++;
        block.gameObject.SetActive(false);
      }
    }
    m_usedBlockCount -= overCount;

    //  浮遊床
    overCount = 0;
    for (int i = 0; i < m_usedFloatBlockCount; i++)
    {
      int index = (m_useFloatBlockIndex - 1 - i + MAX_BLOCK_COUNT) % MAX_BLOCK_COUNT;
      var block = m_floatBlockList[index];
      block.Move(aScrollDist);

      if (block.PosX < -m_gridSize * 4)
      {
        overCount++;
        block.gameObject.SetActive(false);
      }
    }
    m_usedFloatBlockCount -= overCount;
  }

  void UpdateEnemy(float aScrollDist)
  {
    //  敵
    for (int i = 0, max = m_enemyInfoList.Count; i < max; i++)
    {
      var info = m_enemyInfoList[i];
      EnemyWork work;
      if (!m_enemyList.TryGetValue(info, out work) || work == null) { continue; }

      int overCount = 0;
      for (int j = 0; j < work.useCount; j++)
      {
        int index = (work.useIndex - 1 - j + work.enemys.Count) % work.enemys.Count;
        var enemy = work.enemys[index];

        if (enemy.IsTrgDestroy)
        {
          m_score += enemy.Score;
        }

        enemy.Move(aScrollDist);
        if (enemy.PosX < -m_gridSize * 4)
        {
          overCount++;
          enemy.gameObject.SetActive(false);
        }
      }
      work.useCount -= overCount;
    }
  }

  void CheckCreateNewObj(float aFloorPos)
  {
    if (m_scrollPos - m_lastCreateWallPos >= m_gridSize)
    {
      float cretePos = m_offsetCreatePos + aFloorPos % m_gridSize;

      float totalProb = m_createWallProbability + m_createNoneProbability + m_createFloatProbability;
      for (int i = 0; i < m_enemyInfoList.Count; i++) { totalProb += m_enemyInfoList[i].probability; }

      float createRand = UnityEngine.Random.Range(0f, totalProb);
      float probSum = 0f;

      //  一気に作成
      while (m_lastCreateWallPos < m_scrollPos)
      {
        int createValue = 1;
        if (m_isCreateWall)
        {
          bool isCreateObj = false;
          if (!m_isCreateEnemy)
          {
            for (int i = 0, max = m_enemyInfoList.Count; i < max; i++)
            {
              var info = m_enemyInfoList[i];
              EnemyWork work;
              if (!m_enemyList.TryGetValue(info, out work) || work == null) { continue; }
              if (work.useCount >= work.enemys.Count) { continue; }
              probSum += info.probability;
              if (createRand <= probSum)
              {
                //  次に使う敵
                int index = work.useIndex;
                var enemy = work.enemys[index];
                enemy.gameObject.SetActive(true);
                enemy.SetPosX(cretePos + m_gridSize * 1.5f);
                enemy.ResetGame();
                createValue = 2;

                work.useIndex = (work.useIndex + 1) % work.enemys.Count;
                if (work.useCount < work.enemys.Count)
                {
                  work.useCount++;
                }

                isCreateObj = true;
                m_isCreateEnemy = true;
                break;
              }
            }
          }
          if (!isCreateObj)
          {
            probSum += m_createWallProbability;
            if (createRand <= probSum)
            {
              //  床を生成する
              var floorIndex = m_useBlockIndex;
              const int MAX_BLOCK_COUNT = 10;
              var block = m_stageBlockList[floorIndex];
              block.gameObject.SetActive(true);
              block.SetPos(cretePos, m_gridSize);
              createValue = UnityEngine.Random.Range(1, 4);
              block.SetSize(createValue, UnityEngine.Random.Range(1, 4));

              m_useBlockIndex = (m_useBlockIndex + 1) % MAX_BLOCK_COUNT;
              if (m_usedBlockCount < MAX_BLOCK_COUNT)
              {
                m_usedBlockCount++;
              }

              m_isCreateEnemy = false;
              isCreateObj = true;
            }
          }

          if (!isCreateObj)
          {
            probSum += m_createFloatProbability;
            if (createRand <= probSum)
            {
              //  浮遊床を生成する
              var floorIndex = m_useFloatBlockIndex;
              const int MAX_BLOCK_COUNT = 10;
              var block = m_floatBlockList[floorIndex];
              block.gameObject.SetActive(true);
              block.SetPos(cretePos, m_gridSize);
              createValue = UnityEngine.Random.Range(1, 4);
              block.SetFloatSize(createValue, UnityEngine.Random.Range(1, 4), UnityEngine.Random.Range(2, 4));

              m_useFloatBlockIndex = (m_useFloatBlockIndex + 1) % MAX_BLOCK_COUNT;
              if (m_usedFloatBlockCount < MAX_BLOCK_COUNT)
              {
                m_usedFloatBlockCount++;
              }

              m_isCreateEnemy = false;
            }
          }
        }
        float baseSize = m_gridSize * createValue;
        cretePos += baseSize;
        m_lastCreateWallPos += baseSize * m_StageRootTrans.lossyScale.x;
      }
    }
  }

  void UpdateHero(float dt)
  {
    m_hero.IsPressJump = IsPressA();
    m_hero.onUpdate(dt);
  }

  void UpdateRankingWork()
  {
    m_nameEntryRank = -1;
    int entryRank = 0;
    for (int i = 0; i < m_scoreList.Count; i++)
    {
      var work = m_scoreList[i];
      if (work.score < m_score)
      {
        break;
      }
      entryRank = i + 1;
    }
    if (entryRank < MAX_RANKING_COUNT)
    {
      var work = new ScoreWork();
      work.score = m_score;
      m_scoreList.Insert(entryRank, work);
      if (m_scoreList.Count > MAX_RANKING_COUNT)
      {
        m_scoreList.RemoveRange(MAX_RANKING_COUNT, m_scoreList.Count - MAX_RANKING_COUNT);
      }
      m_nameEntryRank = entryRank;
    }

    var temp = new ScoreWork();
    temp.score = 0;

    //  ランキング更新
    for (int i = 0, max = Mathf.Min(m_textRankingScore.Count, MAX_RANKING_COUNT); i < max; i++)
    {
      ScoreWork work = null;
      if (i < m_scoreList.Count)
      {
        work = m_scoreList[i];
      }
      else
      {
        work = temp;
      }
      int aDigit = Mathf.Max(6, work.score.GetDigit());
      m_textRankingScore[i].text = StringBufferTemporary.Sbt.ToString(work.score, aDigit);
      var col = m_textRankingScore[i].color;
      col.a = 1f;
      m_textRankingScore[i].color = col;
    }
    if (m_nameEntryRank >= 0)
    {
      AcSave.SaveArchCastleRanking(m_scoreList);
    }
  }

  void UpdateNameEntry(float dt)
  {
    m_NameEntryTimer += dt;
    if (m_nameEntryRank >= 0)
    {
      var text = m_textRankingScore[m_nameEntryRank];
      var col = text.color;
      const float CLIGNUS_SPEED = 1.5f;
      col.a = Mathf.Abs(Mathf.Cos(Mathf.PI * ((m_NameEntryTimer % CLIGNUS_SPEED) / CLIGNUS_SPEED)));
      text.color = col;
    }
    if (IsTrigOffAny()) m_isNameEntryEnd = true;
  }

  [System.Serializable]
  public class EnemyInfo
  {
    public GameObject prefab = null;
    public float probability = 0f;
  }

  public class EnemyWork
  {
    public List<AcMiniGameArchCastleEnemy> enemys = new List<AcMiniGameArchCastleEnemy>();
    public int useCount = 0;
    public int useIndex = 0;
  }

  public class ScoreWork
  {
    public int score = 0;
  }

  enum State
  {
    WaitStart,
    Game,
    GameOver,
    Ranking,
  }
  State m_state = State.WaitStart;
  int m_stateCounter = 0;

  void EnableTitle()
  {
    if (m_coroutine != null)
    {
      StopCoroutine(m_coroutine);
      m_coroutine = null;
    }
    m_canvasGroupTitle.gameObject.SetActive(true);
    for (int i = 0, max = m_titleTweeners.Length; i < max; i++)
    {
      m_titleTweeners[i].Sample(0f, false);
    }
  }

  System.Collections.IEnumerator StateHideTitle()
  {
    float hide_speed = 1f;
    while (m_canvasGroupTitle.alpha > Mathf.Epsilon)
    {
      m_canvasGroupTitle.alpha -= hide_speed * AcGameTimer.System.unscaledDeltaTime;
      yield return null;
    }
    m_canvasGroupTitle.alpha = 0f;
    m_canvasGroupTitle.gameObject.SetActive(false);
  }
  System.Collections.IEnumerator m_coroutine;
}
