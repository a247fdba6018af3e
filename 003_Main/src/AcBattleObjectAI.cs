/*
 * Forwards Unity's Awake, Start and Update messages to the overridable onAwake, onStart and
 * onUpdate hooks, which do nothing here.
 */
using UnityEngine;

public class AcBattleObjectAI : MonoBehaviour
{

    void Awake()
    {
        this.onAwake();
    }

    void Start()
    {
        this.onStart();
    }

     void Update()
    {
       this.onUpdate();
    }

    protected virtual void onAwake()
    {

    }

    protected virtual void onStart()
    {

    }

    protected virtual void onUpdate()
    {
     
    }
}
