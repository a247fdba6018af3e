/*
 * Holds one stage row's columns and passes its five values, with " : ", to
 * LcUtility.AppendStringList through Plot.
 */
using System;
using MiniJSON;
using UniRx;
using UnityEngine;

[Serializable]
public class AcMasterDataArenaStageRecord
{
    public int  id;
    public int  stage_id;
    public int  rule;
    public float    weight;
    public int  bgm_id;

    public void Clear()
    {
    }

    public string Plot()
    {
        return (LcUtility.AppendStringList(new string[] { id.ToString(),
	stage_id.ToString(),
	rule.ToString(),
	weight.ToString(),
	bgm_id.ToString()
 },
            " : "));
    }

}
