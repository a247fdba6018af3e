/*
 * Tracks which objects of type TObject are inside a trigger and reports enter and exit to
 * subclasses. OnTriggerStay flags one wrapper per valid object for the current physics step and
 * calls OnObjectEnter on first contact. FixedUpdate turns flagged wrappers into "was in" and drops
 * unflagged ones with OnObjectExit. Update adds object-timer time to each wrapper, and OnDisable
 * reports every remaining object as exited.
 */
using System.Collections.Generic;
using UnityEngine;

// トリガーエリアでヒットしたものを処理する抽象クラス
public abstract class AcBattleSkillFieldBase<TObject, TData> : MonoBehaviour
    where TObject : Object
{
    public class ObjectWrapper
    {
        public TObject TargetObject;
        public float Time;
        public bool IsPreviousFrameIn;
        public bool IsCurrentFrameIn;
        public TData Data;
    }

    /// <summary>
    /// Pool of spare wrappers that GetOrCreateNewObjectWrapper reuses; ReturnObjectWrapper resets a
    /// wrapper and pushes it here.
    /// </summary>
    Stack<ObjectWrapper> wrapperCaches = new Stack<ObjectWrapper>();
    List<ObjectWrapper> wrappers = new List<ObjectWrapper>();

    public List<ObjectWrapper> Wrappers { get { return wrappers; } }
    
    ObjectWrapper GetOrCreateNewObjectWrapper()
    {
        if (wrapperCaches.Count > 0)
        {
            return wrapperCaches.Pop();
        }

        return new ObjectWrapper();
    }

    void ReturnObjectWrapper(ObjectWrapper objectWrapper)
    {
        objectWrapper.TargetObject = null;
        objectWrapper.Time = 0.0f;
        objectWrapper.IsCurrentFrameIn = false;
        objectWrapper.IsPreviousFrameIn = false;
        objectWrapper.Data = default(TData);
        wrapperCaches.Push(objectWrapper);
    }
    
    void OnTriggerStay(Collider other)
    {
        if (AcBattleController.IsGameEnded)
            return;

        TObject targetObj = other.GetComponent<TObject>();
        // Casting to UnityEngine.Object makes == use Unity's overloaded equality, so destroyed
        // objects compare as null; a plain generic comparison would only check references.
        if ((Object)targetObj == null || IsValidTarget(targetObj) == false)
            return;

        var objectWrapper = (ObjectWrapper)null;
        for (int i = 0; i < wrappers.Count; ++i)
        {
            if ((Object)wrappers[i].TargetObject == (Object)targetObj)
            {
                objectWrapper = wrappers[i];
                break;
            }
        }

        // なければ新規
        if (objectWrapper == null)
        {
            objectWrapper = GetOrCreateNewObjectWrapper();
            objectWrapper.TargetObject = targetObj;
            wrappers.Add(objectWrapper);
        }

        // wasCurrentFrameIn stops a second collider of the same object in one step from firing
        // OnObjectEnter twice.
        bool wasCurrentFrameIn = objectWrapper.IsCurrentFrameIn;
        objectWrapper.IsCurrentFrameIn = true;

        //　前のフレームでいなかったら新規
        if (objectWrapper.IsPreviousFrameIn == false && wasCurrentFrameIn == false)
        {
            objectWrapper.Time = 0.0f;
            OnObjectEnter(objectWrapper.TargetObject);
        }
    }


    protected virtual void Update()
    {
        // ダメージ地帯内の時間
        for (int i = 0; i < wrappers.Count; ++i)
        {
            var wrapper = wrappers[i];
            wrapper.Time += AcGameTimer.Obj.deltaTime;
        }
    }

    void FixedUpdate()
    {
        // Each physics step runs FixedUpdate before its trigger callbacks, so this sees the flags
        // set during the previous step and removes any object that reported nothing since then.
        // Iterating backwards keeps RemoveAt from skipping entries.
        for (int i = wrappers.Count - 1; 0 <= i; --i)
        {
            var wrapper = wrappers[i];

            if (wrapper.IsCurrentFrameIn)
            {
                wrapper.IsPreviousFrameIn = true;
                wrapper.IsCurrentFrameIn = false;
                
            }
            else
            {
                // ダメージ地帯から抜けた
                wrappers.RemoveAt(i);
                OnObjectExit(wrapper.TargetObject);
            }
        }
    }

    protected virtual void OnDisable()
    {
        for (int i = wrappers.Count - 1; 0 <= i; --i)
        {
            var wrapper = wrappers[i];
            wrappers.RemoveAt(i);
            OnObjectExit(wrapper.TargetObject);
        }
    }

    #region abstract function

    protected virtual bool IsValidTarget(TObject targetObject)
    {
        return true;
    }

    protected virtual void OnObjectEnter(TObject targetObject)
    {
        
    }
    
    protected virtual void OnObjectExit(TObject targetObject)
    {
        
    }
    #endregion
}
