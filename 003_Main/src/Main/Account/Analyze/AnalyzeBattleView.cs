/*
 * Shows a player's battle analysis as a four-axis radar graph with point texts. BeforeDisplay
 * loads hero and text master data, user heroes, battle scores and one icon per hero type, then
 * fills the hero dropdown and draws. DrawRadarPolygon is the only rendering path; the dropdown and
 * period paginator handlers set currentHeroId or currentPeriodIdx and call it again. It derives
 * the player's points from filtered BattleScore records and compares them with per-battle averages
 * from BattleScoreSystem records. Hero id 0 means all heroes throughout, and period index 0 means
 * no date filter.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UniRx;
using System.Linq;
using System.Collections.Generic;
using common;
using Main.Common;
using Network.WebSocket;

namespace Main.Account.Analyze {

  public class AnalyzeBattleView : MainContentView {

    [SerializeField]
    private Image imgHero;

    [SerializeField]
    private UnityEngine.UI.Extensions.RadarPolygon m_radarGraph;

    [SerializeField]
    private Text txtPtBase;

    [SerializeField]
    private Text txtPtKill;

    [SerializeField]
    private Text txtPtSupport;

    [SerializeField]
    private Text txtPtGood;

    [SerializeField]
    private uTools.uTweener twnGraph;

    [SerializeField]
    private Main.Common.StringListPanel periodPanel;

    [SerializeField]
    private Main.Common.CustomPaginator periodPaginator;

    [SerializeField]
    private Dropdown drdHero;

    [SerializeField]
    private Sprite imgHeroAll;

    /// <summary>
    /// Floor for every radar axis, also used when the comparison points are zero.
    /// </summary>
    [SerializeField]
    private float m_minValue = 0.1f;

    /// <summary>
    /// Hero id to dropdown option index; filled once by InitHeroDropDown, with id 0 for the
    /// all-heroes entry.
    /// </summary>
    private Dictionary<int, int> heroId2Idx = new Dictionary<int, int>();

    private int currentHeroId;

    private int currentPeriodIdx;

    /// <summary>
    /// One icon per hero_type, filled by LoadHeroTypeIcon and read when building dropdown options.
    /// </summary>
    private Dictionary<int, Sprite> typeSpriteMap = new Dictionary<int, Sprite>();

    protected override void Start() {
      base.Start();

      drdHero.onValueChanged
      .AsObservable()
      .Subscribe(idx => {
        // Reverse lookup from option index to hero id; an index with no entry yields the default
        // key 0, which DrawRadarPolygon treats as all heroes.
        currentHeroId = heroId2Idx.Where(x => x.Value == idx).FirstOrDefault().Key;
        Singleton<MainControl>.Instance.Args().ConfirmHeroId = currentHeroId;
        DrawRadarPolygon();
      });

      periodPaginator.OnPageSelect
      .AsObservable()
      .Subscribe(page => {
        // Negative pages are ignored, so the period keeps its last value.
        if (page < 0) return;
        currentPeriodIdx = page;
        DrawRadarPolygon();
      });
    }

    public override IObservable<bool> BeforeDisplay(MainContentView preview) {
      return Observable.Create<bool>(obs => {
        // All five loads run in parallel, and nothing below runs until every one has emitted: the
        // dropdown needs the type icons and texts, and drawing needs the hero and score caches.
        var load = Observable.WhenAll(
          Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
          Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
          Main.CacheData.ObservableUserData.GetHero(true), 
          Main.CacheData.ObservableUserData.GetBattleScore(true),
          Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>().SelectMany(_ => LoadHeroTypeIcon())
        );
        load.Subscribe(_ => {
          InitHeroDropDown();

          // Each display starts on the user's main hero, whatever the dropdown showed before.
          currentHeroId = Main.CacheData.ObservableUserData.User.mainHeroId;
          Singleton<MainControl>.Instance.Args().ConfirmHeroId = currentHeroId;
          drdHero.value = heroId2Idx.Get(currentHeroId);

          DrawRadarPolygon();
          obs.OnNext(true);
          obs.OnCompleted();
        }, e => {
          obs.OnNext(false);
          obs.OnCompleted();
        });
        // The teardown does nothing, so disposing this observable does not cancel the pending
        // loads.
        return Disposable.Create(() => {});
      });
    }

    private IObservable<Unit> LoadHeroTypeIcon() {
      // Icons are loaded once; later displays return at once.
      if (typeSpriteMap.Count > 0) return Observable.Return(Unit.Default);
      var grpByType = AcMasterDataHero.GetRecordList().GroupBy(hero => hero.hero_type);
      // The first hero of each type supplies that type's icon; with three types, three sprites
      // load in parallel, each stored under its hero_type as it arrives.
      return grpByType.Select(grp => grp.First())
        .ToObservable()
        .SelectMany(hero => hero.UiIcon().LoadAssetAsObservable<Sprite>(true)
          .Select(sprite => typeSpriteMap.Put(hero.hero_type, sprite))
          .SelectMany(map => {
            return Observable.Return(Unit.Default);
          })
        );
    }
    
    private void InitHeroDropDown() {
      // Guarded so repeated displays neither duplicate options nor make Dictionary.Add throw on an
      // existing hero id.
      if (drdHero.options.Count == 0) {
        // Option order follows the master record list, so the index i stored per hero is that
        // hero's option position.
        AcMasterDataHero.GetRecordList().ForEachIdx((hero, i) => {
          var item	= new Dropdown.OptionData();
          item.image = typeSpriteMap.Get(hero.hero_type);
          item.text = hero.Name;
          drdHero.options.Add(item);
          heroId2Idx.Add(hero.id, i);
        });

        var item2	= new Dropdown.OptionData();
        item2.image = null;
        item2.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ALL_HERO);
        drdHero.options.Add(item2);
        heroId2Idx.Add(0, drdHero.options.Count);

        drdHero.RefreshShownValue();
      }
    }
     
    private void DrawRadarPolygon() {
      // Id 0 shows the fixed all-heroes sprite; other ids load the hero's menu-list image
      // asynchronously and set it when it arrives.
      if (currentHeroId == 0) {
        imgHero.sprite = imgHeroAll;
      } else {
        Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(currentHeroId).LoadAssetAsObservable<Sprite>(true)
        .Subscribe(obj => imgHero.sprite = obj);
      }

      // 期間でフィルタ.
      var filterd = Main.CacheData.ObservableUserData.BattleScore.List()
        .Where(s => {
          if (currentHeroId != 0 && s.heroId != currentHeroId) return false;
          // Period 1 runs from today to tomorrow's start. Period k of 2 or more is the (k-1)th
          // seven-day window ending tomorrow: for k=2, tomorrow-7 days to tomorrow; for k=3,
          // tomorrow-14 to tomorrow-7. Both bounds are inclusive.
          if (currentPeriodIdx != 0) {
            var date = Network.WebSocket.ServerDateTime.Today();
            int from;
            int to;
            if (currentPeriodIdx == 1) {
              from = date.ToUnixTime();
              to = date.AddDays(1).ToUnixTime();
            } else {
              date = date.AddDays(1);
              from = date.AddDays(-1 * (currentPeriodIdx - 1) * 7).ToUnixTime();
              to = date.AddDays(-1 * (currentPeriodIdx - 2) * 7).ToUnixTime();
            }
            if (s.timeSeconds < from) return false;
            if (s.timeSeconds > to) return false;
          }
          return true;
        }).ToList();

      float captureCount = 0;
      float killCount = 0;
      float killAssistCount = 0;
      float assistCount = 0;
      float cardSkillCount = 0;
      float specialSkillCount = 0;
      float expandingAreaTimeSeconds = 0;
      float cardHealCount = 0;
      float actionHealCount = 0;
      float heroSkillHealCount = 0;
      if (filterd.Count > 0) {
        // With no period, the last record in list order is used as it stands; with a period, the
        // matching records are averaged. With no records, all counts stay 0.
        if (currentPeriodIdx == 0) {
          captureCount = filterd[filterd.Count-1].captureCount;
          killCount = filterd[filterd.Count-1].killCount;
          killAssistCount = filterd[filterd.Count-1].killAssistCount;
          assistCount = filterd[filterd.Count-1].assistCount;
          cardSkillCount = filterd[filterd.Count-1].cardSkillCount;
          specialSkillCount = filterd[filterd.Count-1].specialSkillCount;
          expandingAreaTimeSeconds = filterd[filterd.Count-1].expandingAreaTimeSeconds;
          cardHealCount = filterd[filterd.Count-1].cardHealCount;
          actionHealCount = filterd[filterd.Count-1].actionHealCount;
          heroSkillHealCount = filterd[filterd.Count-1].heroSkillHealCount;
        } else {
          captureCount = (float)filterd.Average(s => s.captureCount);
          killCount = (float)filterd.Average(s => s.killCount);
          killAssistCount = (float)filterd.Average(s => s.killAssistCount);
          assistCount = (float)filterd.Average(s => s.assistCount);
          cardSkillCount = (float)filterd.Average(s => s.cardSkillCount);
          specialSkillCount = (float)filterd.Average(s => s.specialSkillCount);
          expandingAreaTimeSeconds = (float)filterd.Average(s => s.expandingAreaTimeSeconds);
          cardHealCount = (float)filterd.Average(s => s.cardHealCount);
          actionHealCount = (float)filterd.Average(s => s.actionHealCount);
          heroSkillHealCount = (float)filterd.Average(s => s.heroSkillHealCount);
        }
      }

      int pt_capture = (int)AcMasterDataUtility.GetBattlePointBaseCapture(captureCount);
      int pt_kill = (int)AcMasterDataUtility.GetBattlePointKill(killCount, killAssistCount);
      int pt_assist = (int)AcMasterDataUtility.GetBattlePointAssist(assistCount, cardHealCount,
          actionHealCount, heroSkillHealCount);
      int pt_good = (int)AcMasterDataUtility.GetBattlePointGood(cardSkillCount, specialSkillCount, expandingAreaTimeSeconds);

      // System records are filtered by hero only; the period selection does not apply to them.
      var filterd2 = Main.CacheData.ObservableUserData.BattleScoreSystem.List()
        .Where(s => {
          if (currentHeroId != 0 && s.heroId != currentHeroId) return false;
          return true;
        })
        .ToList();

      // System records are summed and divided by their total battleCount to give per-battle
      // values; with zero battles every value is 0 instead of a division by zero.
      long sysBattleCount = filterd2.Sum(s => s.battleCount);
      float sys_captureCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.captureCount) / sysBattleCount;
      float sys_killCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.killCount) / sysBattleCount;
      float sys_killAssistCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.killAssistCount) / sysBattleCount;
      float sys_assistCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.assistCount) / sysBattleCount;

      float sys_cardSkillCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.cardSkillCount) / sysBattleCount;
      float sys_specialSkillCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.specialSkillCount) / sysBattleCount;
      float sys_expandingAreaTimeSeconds = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.expandingAreaTimeSeconds) / sysBattleCount;
      float sys_cardHealCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.cardHealCount) / sysBattleCount;
      float sys_actionHealCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.actionHealCount) / sysBattleCount;
      float sys_heroSkillHealCount = sysBattleCount == 0 ? 0 : (float)filterd2.Sum(s => s.heroSkillHealCount) / sysBattleCount;

      int sys_pt_capture = (int)AcMasterDataUtility.GetBattlePointBaseCapture(sys_captureCount);
      int sys_pt_kill = (int)AcMasterDataUtility.GetBattlePointKill(sys_killCount, sys_killAssistCount);
      int sys_pt_assist = (int)AcMasterDataUtility.GetBattlePointAssist(sys_assistCount, sys_cardHealCount,
          sys_actionHealCount, sys_heroSkillHealCount);
      int sys_pt_good = (int)AcMasterDataUtility.GetBattlePointGood(sys_cardSkillCount, sys_specialSkillCount, sys_expandingAreaTimeSeconds);

      // The texts show the player's points; the system points only scale the graph.
      txtPtBase.text = pt_capture.ToString();
      txtPtKill.text = pt_kill.ToString();
      txtPtSupport.text = pt_assist.ToString();
      txtPtGood.text = pt_good.ToString();

      // Each axis is player points over system points minus 0.5, clamped to m_minValue..1. For
      // example, 30 vs 20 gives 1.0, equal points give 0.5, and 10 vs 20 gives 0, which becomes
      // m_minValue. Axis order is assist, capture, kill, good.
      m_radarGraph.value[0] = sys_pt_assist != 0 ? Mathf.Clamp((float)pt_assist / sys_pt_assist - 0.5f, m_minValue, 1.0f) : m_minValue;
      m_radarGraph.value[1] = sys_pt_capture != 0 ? Mathf.Clamp((float)pt_capture / sys_pt_capture - 0.5f, m_minValue, 1.0f) : m_minValue;
      m_radarGraph.value[2] = sys_pt_kill != 0 ? Mathf.Clamp((float)pt_kill / sys_pt_kill - 0.5f, m_minValue, 1.0f) : m_minValue;
      m_radarGraph.value[3] = sys_pt_good != 0 ? Mathf.Clamp((float)pt_good / sys_pt_good - 0.5f, m_minValue, 1.0f) : m_minValue;

      // Reflesh
      m_radarGraph.enabled = false;
      // Toggling enabled makes the graphic rebuild with the values written straight into its
      // array.
      m_radarGraph.enabled = true;

      // Replays the graph tween from the start on every redraw.
      twnGraph.RePlayCustom(PlayDirection.Forward);
    }
  }
}
