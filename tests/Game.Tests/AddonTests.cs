using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Xunit;

// The add-on and platform stand-ins (behaviour trees, tweens, list views, save system, sign-in,
// payment) run through the game's own classes.
[Collection("Engine")]
public class AddonTests
{
	public class NameRow : CustomListViewItem<string>
	{
		public Text Label;

		public override void SetData(string item)
		{
			Item = item;
			Label.text = item;
		}
	}

	public class NameList : CustomListView<NameRow, string>
	{
		protected override void SetData(NameRow component, string item)
		{
			component.SetData(item);
		}
	}

	[Fact]
	public void BehaviorTreeTicksTwoGameTasksToSuccess()
	{
		EngineHost.Reset();
		// Time left (AcBattleAiBtCommonParam.GameTime, 180 s at start) is at least the threshold,
		// then the no-op action; the threshold is the tree's variable "Threshold".
		Sequence root = new Sequence();
		root.AddChild(new BtCndGameTimeGEqual { m_lastGameTime = new SharedFloat { Name = "Threshold", IsShared = true } });
		root.AddChild(new BtActNop());
		ExternalBehaviorTree asset = ScriptableObject.CreateInstance<ExternalBehaviorTree>();
		asset.RootTask = root;

		BehaviorTree tree = new GameObject("hero").AddComponent<BehaviorTree>();
		tree.StartWhenEnabled = false;
		tree.ExternalBehavior = asset;
		tree.SetVariableValue("Threshold", 60f);
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Inactive, tree.ExecutionStatus);

		tree.EnableBehavior();
		Assert.True(tree.IsInitialized);
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);

		// Above the time left, the condition fails and so does the sequence.
		tree.SetVariableValue("Threshold", 500f);
		tree.EnableBehavior();
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
	}

	[Fact]
	public void TweenReachesItsEndValueAndFiresOnFinished()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("panel");
		CanvasGroup group = go.AddComponent<CanvasGroup>();
		uTweenAlpha fade = go.AddComponent<uTweenAlpha>();
		fade.enabled = false;
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
		bool finished = false;
		Assert.True(AcGameUtility.RegistTweenListEndCallback(new uTweener[] { fade }, () => finished = true));

		AcGameUtility.PlayTweenBegining(fade, true);
		Assert.Equal(0f, group.alpha);
		EngineHost.Step(5);
		Assert.InRange(group.alpha, 0.01f, 0.99f);
		Assert.False(finished);
		EngineHost.Step(15);
		Assert.Equal(1f, group.alpha);
		Assert.True(finished);
		Assert.False(fade.enabled);
	}

	[Fact]
	public void ListViewShowsTheItemsItWasGiven()
	{
		EngineHost.Reset();
		GameObject root = new GameObject("list");
		root.SetActive(false);
		GameObject template = new GameObject("row");
		template.transform.SetParent(root.transform);
		NameRow row = template.AddComponent<NameRow>();
		row.Label = template.AddComponent<Text>();
		NameList list = root.AddComponent<NameList>();
		list.DefaultItem = row;
		list.Container = root.transform;
		root.SetActive(true);

		list.DataSource.AddRange(new[] { "Alice", "Bob", "Carol" });
		NameRow[] shown = root.GetComponentsInChildren<NameRow>(false);
		Assert.Equal(new[] { "Alice", "Bob", "Carol" }, System.Array.ConvertAll(shown, r => r.Label.text));
		Assert.Equal(new[] { 0, 1, 2 }, System.Array.ConvertAll(shown, r => r.Index));

		list.DataSource.RemoveAt(1);
		shown = root.GetComponentsInChildren<NameRow>(false);
		Assert.Equal(new[] { "Alice", "Carol" }, System.Array.ConvertAll(shown, r => r.Label.text));
	}

	[Fact]
	public void Es2ValueIsSavedAndLoadedBack()
	{
		EngineHost.Reset();
		ES2.Delete(ESaveId.TurnAroundSpeed.ToString());
		Assert.Equal(5, AcSave.LoadTurnAroundSpeed());
		AcSave.SaveTurnAroundSpeed(8);
		Assert.Equal(8, AcSave.LoadTurnAroundSpeed());
		ES2.Delete(ESaveId.TurnAroundSpeed.ToString());

		ES2Settings prefs = new ES2Settings();
		prefs.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;
		ES2.Save<string>("12345", "USER_SNO", prefs);
		Assert.True(ES2.Exists("USER_SNO", prefs));
		Assert.Equal("12345", ES2.Load<string>("USER_SNO", prefs));
		Assert.False(ES2.Exists("USER_SNO"));
		ES2.Delete("USER_SNO", prefs);
		Assert.False(ES2.Exists("USER_SNO", prefs));
	}

	[Fact]
	public void ShopPurchaseEndsUnpaid()
	{
		EngineHost.Reset();
		AcMasterDataPurchaseRecord record = new AcMasterDataPurchaseRecord();
		record.id = 1;
		record.itemId = "bitmoney_100";
		bool answered = false;
		AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult result = AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult.SERVER_PURCHASE_SUCCESS;
		message.ResChargeItem reply = new message.ResChargeItem();

		AcHspPurchaseManager.Purchase(record, (aResult, r) =>
		{
			answered = true;
			result = aResult;
			reply = r;
		});

		Assert.True(answered);
		Assert.Equal(AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult.PURCHASE_NOT_PAID, result);
		Assert.Null(reply);
	}

	[Fact]
	public void PlatformLoginReportsNotLoggedIn()
	{
		EngineHost.Reset();
		bool? success = null;
		int code = 0;
		AcLoginManager.Login((aIsSuccess, aIsFirstTime, aCode, aType) =>
		{
			success = aIsSuccess;
			code = aCode;
		}, false);
		EngineHost.Step(3);
		Assert.False(success.Value);
		Assert.Equal(HSPResult.ERROR_NOT_LOGGED_IN, code);
		Assert.Equal(string.Empty, AcHspManager.GetTicket());
	}
}
