// The battle scene's parts (Game): the battle's master tables, and the battle GUI each job's code opens
// or reads, wired as the scene file wires them.
using UnityEngine;

public static partial class Scenes
{
    static partial void GameBattle(GameObject game)
    {
        // The hero state and move tables, held with the other battle tables (kept across scenes).
        var tables = GameObject.Find("AcStaticSystem").transform.Find("MasterData").gameObject;
        foreach (var table in new[] { "AcMasterDataHeroState", "AcMasterDataHeroMove" })
            if (UnityEngine.Object.FindObjectOfType(GameAssembly.GetType(table)) == null) Add(tables, table);
    }
}
