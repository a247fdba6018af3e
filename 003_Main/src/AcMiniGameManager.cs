/*
 * Singleton screen that fades in and out with tweens copied in Awake from four template objects
 * onto itself, one list per FadeType. Awake then hides the object. SetVisible(FadeType) shows it
 * for the IN types and runs DoTween, which replays that type's tweens and waits until each is
 * disabled. For the OUT types it then hides the object again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Main.Common;
using System.Reflection;
using uTools;


public class AcMiniGameManager : Singleton<AcMiniGameManager> {

	[SerializeField]
	GameObject forFowardIn = null;
	[SerializeField]
	GameObject forFowardOut = null;
	[SerializeField]
	GameObject forBackwardIn = null;
	[SerializeField]
	GameObject forBackwardOut = null;
	/// <summary>
	/// Sized by the count of FadeType names, so slots at NUM and above stay null, which DoTween
	/// checks.
	/// </summary>
	protected List<uTweener>[] tweener = new List<uTweener>[Enum.GetNames(typeof(FadeType)).Length];


	protected override void Awake()
	{
		base.Awake();
		InitTweener();
		// Hidden once the copies exist, until the first SetVisible.
		gameObject.SetActive(false);
	}

	protected virtual void Start() {}
	
	public void SetVisible(bool visible) 
	{
		gameObject.SetActive(visible);	
	}
	
	public void SetVisible( FadeType fadeType )
	{
		switch(fadeType)
		{
			case FadeType.FOWARD_IN:
			case FadeType.BACKWARD_IN:
				SetVisible( true );
				break;
			case FadeType.FOWARD_OUT:
				break;
			case FadeType.BACKWARD_OUT:
				break;
		}

		// Coroutines cannot start on an inactive object, so an OUT request on a hidden screen does
		// nothing.
		if( this.gameObject.activeInHierarchy )
			StartCoroutine("DoTween", fadeType );
	}

	/// <summary>
	/// トゥイーン処理
	/// </summary>
	/// <param name="fadeType">トゥイーン種類</param>
	private IEnumerator DoTween( FadeType fadeType )
	{
		// 指定したfadeTypeのトゥイーンを終了で全部再生。
		List<uTweener> tweenerList = tweener[ (int)fadeType ];
		if( tweenerList != null ) {
			// All start together and are then awaited in turn, so the wait lasts as long as the
			// longest tween.
			tweenerList.ForEach( t => t.RePlayCustom( PlayDirection.Forward ) );
			foreach (var twnr in tweenerList) {
				while( twnr.enabled ) { yield return null; }
			}
		}

        if (fadeType == FadeType.FOWARD_OUT || fadeType == FadeType.BACKWARD_OUT)
        {
			// Hidden only after the tweens end, so the fade-out stays visible.
			SetVisible( false );
		}
	}

	void InitTweener()
	{
		for(int i = 0; i < (int)FadeType.NUM; ++i)
		{
			tweener[ i ] = new List<uTweener>();
		}

		CopyTweener2( tweener[ (int)FadeType.FOWARD_IN ], forFowardIn );
		CopyTweener2( tweener[ (int)FadeType.FOWARD_OUT ], forFowardOut );
		CopyTweener2( tweener[ (int)FadeType.BACKWARD_IN ], forBackwardIn );
		CopyTweener2( tweener[ (int)FadeType.BACKWARD_OUT ], forBackwardOut );
	}

	void CopyTweener2( List<uTweener> dist, GameObject original)
	{
		if( original == null ){
			return;
		}

		uTweener[] tween = original.GetComponents<uTweener>();
		if (tween != null) {
			for(int i = 0; i < tween.Length; ++i)
			{

				uTweener twn = tween[i];

				// uTweenerタイプを判断して、取得する場合.
				uTweener copy = null;
				Type type = null;
				// is also matches subclasses, so a tween derived from a type checked earlier takes
				// that earlier branch; tween types not listed are not copied.
				if(twn is uTweenAlpha)
				{
					copy = gameObject.AddComponent<uTweenAlpha>();
					type = typeof(uTweenAlpha);
				}
				else if(twn is uTweenAnchoredPosition)
				{
					copy = gameObject.AddComponent<uTweenAnchoredPosition>();
					type = typeof(uTweenAnchoredPosition);
				}
				else if(twn is uTweenPosition)
				{
					copy = gameObject.AddComponent<uTweenPosition>();
					type = typeof(uTweenPosition);
				}
				else if(twn is uTweenRelativeAnchoredPosition)
				{
					copy = gameObject.AddComponent<uTweenRelativeAnchoredPosition>();
					type = typeof(uTweenRelativeAnchoredPosition);
				}
				else if(twn is uTweenRotation)
				{
					copy = gameObject.AddComponent<uTweenRotation>();
					type = typeof(uTweenRotation);
				}
				else if(twn is uTweenScale)
				{
					copy = gameObject.AddComponent<uTweenScale>();
					type = typeof(uTweenScale);
				}

				if( copy != null )
				{
					copyFields<uTweener>( type, twn, copy ) ;
					// Disabled so it waits for DoTween; alpha tweens are pointed at this object's
					// CanvasGroup, and relative tweens take their base position here.
					copy.enabled = false;
					// CanvasGroupコンポーネントを見つける
					if (copy is uTweenAlpha)
					{
						((uTweenAlpha)copy)._canvasGroup = gameObject.GetComponent<CanvasGroup>();
					}else if (copy is uTweenRelativeAnchoredPosition)
					{
						((uTweenRelativeAnchoredPosition)copy).InitRelativePos();
					}

					dist.Add( copy );
				}
			}
		}
	}
	
	void copyFields<T>( Type type, T source, T destination)
	{
		// Private fields declared in base classes are not returned by GetFields, so they keep the
		// new component's values.
		FieldInfo[] myObjectFields = type.GetFields(
			BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );

		for (int i = 0; i < myObjectFields.Length; ++i)
		{
			// Reference fields are copied as references, so the copy and the template share those
			// objects.
			myObjectFields[i].SetValue(destination, myObjectFields[i].GetValue(source));
		}
	}





}
