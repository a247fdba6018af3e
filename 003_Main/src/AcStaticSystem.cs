/*
 * Keeps the instance that the singleton reports as current alive across scene loads; any other
 * copy skips that step.
 */
using UnityEngine;

public class AcStaticSystem : SingletonGameObject<AcStaticSystem>
{
    /// <summary>
    /// 初期更新関数
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (this != Instance)
        {
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
