/*
 * Runs coroutines on a host MonoBehaviour so that starting a new one first stops the one it last
 * recorded, keeping at most one tracked at a time; disposal drops the host reference.
 */
using System.Collections;
using UnityEngine;

public class AcCoroutineHelper : LcDisposable
{
    private MonoBehaviour m_monoBehaviour;

    private Coroutine m_coroutine;

    /**
     * コンストラクタ
     */
    public AcCoroutineHelper( MonoBehaviour aMonoBehaviour )
    {
        this.m_monoBehaviour = aMonoBehaviour;
    }

    /**
     * コルーチン開始
     */
    public void StartCoroutine ( IEnumerator aFunc )
    {
        if( this.m_coroutine != null )
        {
            this.m_monoBehaviour.StopCoroutine( this.m_coroutine );
        }
        this.m_coroutine = this.m_monoBehaviour.StartCoroutine( aFunc );
    }

    /**
     * コルーチン終了
     */
    public void EndCoroutine()
    {
        // Only forgets the handle and does not stop anything, so the next StartCoroutine skips the
        // stop step.
        this.m_coroutine = null;
    }

    //-------------------------------------------------
    protected override void _onDisposeManaged()
    {
        this.m_monoBehaviour = null;
    }
}
