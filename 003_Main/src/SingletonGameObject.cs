/// <summary>
/// A MonoBehaviour singleton whose object the subclass keeps (AcStaticSystem makes its object live
/// across scenes); the instance rules are Singleton's.
/// </summary>
public class SingletonGameObject<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
{
}
