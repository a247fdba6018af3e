using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Settings job K2: the quality-level row changes AcConfigParam within 1..5, tells the receivers,
// and the level saved by AcConfigParam.Save is the one a new AcConfigParam loads.
[Collection("Engine")]
public class ConfigTests
{
	class QualityReceiver : MonoBehaviour, AcConfigParam.IEventReceiver
	{
		public int last = -1;
		public void OnQualityLevelChanged(int qualityLevel) { last = qualityLevel; }
	}

	static AcConfigMenuContentQualityLevel LoadConfigScene()
	{
		EngineHost.RegisterScene("ConfigTest", 9, scene =>
		{
			GameObject root = new GameObject("Config");
			root.AddComponent<AcConfigParam>();
			root.AddComponent<QualityReceiver>();
			GameObject row = new GameObject("QualityLevel");
			row.transform.SetParent(root.transform, false);
			row.AddComponent<AcConfigMenuContentQualityLevel>();
		});
		SceneManager.LoadScene("ConfigTest");
		EngineHost.Step(2);
		return UnityEngine.Object.FindObjectOfType<AcConfigMenuContentQualityLevel>();
	}

	[Fact]
	public void QualityLevelRowClampsNotifiesAndSaveKeepsIt()
	{
		string dataDir = Path.Combine(Path.GetTempPath(), "config-test-" + Guid.NewGuid().ToString("N"));
		string oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		try
		{
			EngineHost.Reset();
			AcConfigMenuContentQualityLevel row = LoadConfigScene();
			Text label = row.transform.Find("m_txtValue").GetComponent<Text>();
			Button up = row.transform.Find("m_btnUp").GetComponent<Button>();

			// Nothing saved yet: the default level 2.
			Assert.Equal(2, AcConfigParam.QualityLevel);
			row.Open();
			for (int i = 0; i < 5; i++) row.OnUp();
			Assert.Equal(5, AcConfigParam.QualityLevel);
			Assert.Equal("5", label.text);
			Assert.False(up.interactable);

			row.OnDown();
			Assert.Equal(4, AcConfigParam.QualityLevel);
			Assert.Equal(4, UnityEngine.Object.FindObjectOfType<QualityReceiver>().last);
			Assert.True(up.interactable);

			AcConfigParam.Save();
			EngineHost.Reset();
			LoadConfigScene();
			Assert.Equal(4, AcConfigParam.QualityLevel);
		}
		finally
		{
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
			if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
		}
	}
}
