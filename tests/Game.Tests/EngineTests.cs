using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class EngineTests
{
    class Counter : MonoBehaviour
    {
        public int awake, start, update;
        public int startFrame = -1;
        void Awake() { awake++; }
        void Start() { start++; startFrame = Time.frameCount; }
        void Update() { update++; }
    }

    class Waiter : MonoBehaviour
    {
        public float resumedAt = -1f;
        public void Begin() { StartCoroutine(Wait()); }
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1f);
            resumedAt = Time.time;
        }
    }

    class Holder : MonoBehaviour
    {
        [SerializeField] Transform target;
        public GameObject panel;
        public bool targetSetInAwake;
        public Transform Target { get { return target; } }
        void Awake() { targetSetInAwake = target != null; }
    }

    [Fact]
    public void LoopSendsAwakeThenStartBeforeFirstUpdate()
    {
        EngineHost.Reset();
        Counter c = new GameObject("counter").AddComponent<Counter>();
        Assert.Equal(1, c.awake);
        Assert.Equal(0, c.start);
        EngineHost.Step(3);
        Assert.Equal(1, c.start);
        Assert.Equal(1, c.startFrame);
        Assert.Equal(3, c.update);
        c.gameObject.SetActive(false);
        EngineHost.Step(2);
        Assert.Equal(3, c.update);
    }

    [Fact]
    public void CoroutineWaitForSecondsResumesAtOneSecondOfGameTime()
    {
        EngineHost.Reset();
        Waiter w = new GameObject("waiter").AddComponent<Waiter>();
        w.Begin();
        EngineHost.Step(29);
        Assert.Equal(-1f, w.resumedAt);
        EngineHost.Step(1);
        Assert.Equal(1f, w.resumedAt, 3);
    }

    [Fact]
    public void SceneLoadedByNameRunsBuilderAndFillsNullSerializedFields()
    {
        EngineHost.Reset();
        EngineHost.RegisterScene("TestScene", 7, scene => new GameObject("Root").AddComponent<Holder>());
        SceneManager.LoadScene("TestScene");
        EngineHost.Step(1);
        Scene active = SceneManager.GetActiveScene();
        Assert.Equal("TestScene", active.name);
        Assert.Equal(7, active.buildIndex);
        Holder h = Object.FindObjectOfType<Holder>();
        Assert.NotNull(h);
        Assert.True(h.targetSetInAwake);
        Assert.Same(h.transform, h.Target.parent);
        Assert.Same(h.transform, h.panel.transform.parent);
        Assert.Single(active.GetRootGameObjects());
    }
}
