using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Main.Common;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Xunit;

// The add-on stand-ins (behaviour trees, tweens, list views, save system) run through the game's own classes.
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

	// The game's Bt* tasks do not compile yet (they need the battle classes), so the tree holds two
	// small tasks of the same kinds: a Conditional that runs over two frames, then an Action.
	public class TimeLeftAtLeast : Conditional
	{
		public SharedFloat Threshold;
		public SharedFloat TimeLeft;
		public int updates;

		public override TaskStatus OnUpdate()
		{
			updates++;
			if (updates < 2) return TaskStatus.Running;
			return TimeLeft.Value >= Threshold.Value ? TaskStatus.Success : TaskStatus.Failure;
		}
	}

	public class Nop : Action
	{
		public int ends;

		public override TaskStatus OnUpdate() { return TaskStatus.Success; }
		public override void OnEnd() { ends++; }
	}

	[Fact]
	public void BehaviorTreeTicksTwoTasksToSuccess()
	{
		EngineHost.Reset();
		Sequence root = new Sequence();
		root.AddChild(new TimeLeftAtLeast { Threshold = 60f, TimeLeft = new SharedFloat { Name = "GameTime", IsShared = true } });
		root.AddChild(new Nop());
		ExternalBehaviorTree asset = ScriptableObject.CreateInstance<ExternalBehaviorTree>();
		asset.RootTask = root;

		BehaviorTree tree = new GameObject("hero").AddComponent<BehaviorTree>();
		tree.StartWhenEnabled = false;
		tree.ExternalBehavior = asset;
		tree.SetVariableValue("GameTime", 180f);
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Inactive, tree.ExecutionStatus);

		tree.EnableBehavior();
		Assert.True(tree.IsInitialized);
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
		EngineHost.Step(1);
		Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
		Assert.Equal(180f, ((SharedFloat)tree.GetVariable("GameTime")).Value);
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
		fade.onFinished.AddListener(() => finished = true);

		fade.RePlayCustom(PlayDirection.Forward);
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
		string key = ESaveId.TurnAroundSpeed.ToString();
		ES2.Delete(key);
		Assert.False(ES2.Exists(key));
		ES2.Save(8, key);
		Assert.True(ES2.Exists(key));
		Assert.Equal(8, ES2.Load<int>(key));
		ES2.Delete(key);
		Assert.False(ES2.Exists(key));

		ES2Settings prefs = new ES2Settings();
		prefs.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;
		ES2.Save<string>("12345", "USER_SNO", prefs);
		Assert.True(ES2.Exists("USER_SNO", prefs));
		Assert.Equal("12345", ES2.Load<string>("USER_SNO", prefs));
		Assert.False(ES2.Exists("USER_SNO"));
		ES2.Delete("USER_SNO", prefs);
		Assert.False(ES2.Exists("USER_SNO", prefs));
	}
}
