// Stand-in for the engine (UnityEngine): LayerMask. The engine's built-in layers keep their numbers; a
// project layer name gets the next free user layer (8..31) the first time it is asked for, as the
// project's layer settings would have listed it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];

        static LayerMask() { Reset(); }

        internal static void Reset()
        {
            for (int i = 0; i < 32; i++) s_names[i] = null;
            s_names[0] = "Default";
            s_names[1] = "TransparentFX";
            s_names[2] = "Ignore Raycast";
            s_names[4] = "Water";
            s_names[5] = "UI";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++) if (s_names[i] == layerName) return i;
            for (int i = 8; i < 32; i++)
                if (s_names[i] == null) { s_names[i] = layerName; return i; }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }
    }
}
