// Stand-in for the engine (UnityEngine): not the engine, only what the game's scripts call.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
