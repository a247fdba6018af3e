/*
 * Tab content for choosing an arena stage. Before display, it loads the arena stage master data
 * and the arena text group. It then fills the stage panel, starts loading the random-stage image
 * and reports true; if a load fails, it reports false. The random button stores the id of a random
 * stage record as the chosen stage.
 */
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Custom
{
	//コンテンツを扱う際は、TabPanelの子要素になるため、MainContentViewを継承させる
	public class StageListView : MainContentView
	{
		//TabViewに含まれるリストパネルの情報を並べている
		[SerializeField]
		private StagePanel panel;
		[SerializeField]
		private Button btnRandomStage;
		[SerializeField]
		private string strRandomStagePath;
		[SerializeField]
		private Image imgRandomStage;

		protected override void Start()
		{
			base.Start();
			btnRandomStage.OnClickAsObservable().Subscribe(_ =>
			{
				Singleton<MainControl>.Instance.Args().StageId = AcMasterDataArenaStageInfo.GetRecordByRandom().id;
			});
		}

		//ASB、ASD、マスタデータなどコンテンツ作成に必要な情報を設定して表示
		public override IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(obs =>
			{
				// WhenAll waits for both loads, so the panel is filled only after both have
				// finished.
				var o = Observable.WhenAll(ObservableMasterData.Load<AcMasterDataArenaStageInfo>(), ObservableMasterData.LoadText(TEXT_GROUP_INDEX.ARENATEXT));
				o.Subscribe(_ =>
				{
					panel.SetData();
					strRandomStagePath.LoadAssetAsObservable<Sprite>(true).Subscribe(sprite=>imgRandomStage.sprite=sprite);
					obs.OnNext(true);
					obs.OnCompleted();
				}, e =>
				{
					obs.OnNext(false);
					obs.OnCompleted();
				});
				return Disposable.Create(() =>
				{
				});
			});
		}
	}
}
