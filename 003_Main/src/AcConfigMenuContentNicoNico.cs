/*
 * Config entry shown only once NicoNico use has been agreed to. Open displays either the publish
 * button or the publish edit button, depending on whether publishing is active. Both buttons open
 * the same publish view.
 */
using Main;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentNicoNico : AcConfigMenuContentBase
{
	[SerializeField]
	private Button m_NicoNicoConfigPublishButton;

	[SerializeField]
	private Button m_NicoNicoConfigPublishEditButton;

	private void Start()
	{
		m_NicoNicoConfigPublishButton.OnClickAsObservable().Subscribe(delegate
		{
			CreatableSingleton<AcNicoNicoManager>.Instance.ShowPublishView();
		}).AddTo(this);
		m_NicoNicoConfigPublishEditButton.OnClickAsObservable().Subscribe(delegate
		{
			CreatableSingleton<AcNicoNicoManager>.Instance.ShowPublishView();
		}).AddTo(this);
	}

	public override bool IsVisible()
	{
		return CreatableSingleton<AcNicoNicoManager>.Instance.IsNicoNicoAgreed;
	}

	public override void Open()
	{
		bool isVisible = IsVisible();
		gameObject.SetActive(isVisible);
		if (isVisible)
		{
			bool isPublishing = CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing;
			// Exactly one of the two buttons is active after Open.
			m_NicoNicoConfigPublishButton.gameObject.SetActive(!isPublishing);
			m_NicoNicoConfigPublishEditButton.gameObject.SetActive(isPublishing);
		}
	}
}
