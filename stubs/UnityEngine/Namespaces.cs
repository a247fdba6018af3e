// Stand-in for the engine (UnityEngine): UnityEngine.Assertions and UnityEngine.Profiling, which the game
// imports without calling anything in them (a namespace needs a type to exist).
namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { }
}
