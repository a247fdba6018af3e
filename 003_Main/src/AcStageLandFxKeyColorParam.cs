/*
 * Inspector-set colors and scales for one effect in one render mode. Blue and Red each get their
 * own main and add colors but share ColorScale and AddColorScale; any other group, such as Free or
 * Num, gets the Init values from all four lookups.
 */
using UnityEngine;

[System.Serializable]
public class AcStageLandFxKeyColorParam
{
    public Color InitMainColor;
    public float InitMainColorScale;
    public Color InitAddColor;
    public float InitAddColorScale;
    public Color MainColorBlue;
    public Color MainColorRed;
    public float ColorScale;
    public Color AddColorBlue;
    public Color AddColorRed;
    public float AddColorScale;

    /// <summary>
    /// Example: Blue returns MainColorBlue, Red returns MainColorRed, and Free returns
    /// InitMainColor.
    /// </summary>
    public Color GetMainColor(EGroupId aGroupId)
    {
        if (aGroupId == EGroupId.Blue)
        {
            return MainColorBlue;
        }
        else if (aGroupId == EGroupId.Red)
        {
            return MainColorRed;
        }
        else
        {
            return InitMainColor;
        }
    }

    public Color GetAddColor(EGroupId aGroupId)
    {
        if (aGroupId == EGroupId.Blue)
        {
            return AddColorBlue;
        }
        else if (aGroupId == EGroupId.Red)
        {
            return AddColorRed;
        }
        else
        {
            return InitAddColor;
        }
    }

    public float GetMainColorScale(EGroupId aGroupId)
    {
        if (aGroupId == EGroupId.Blue || aGroupId == EGroupId.Red)
        {
            return ColorScale;
        }
        else
        {
            return InitMainColorScale;
        }
    }

    public float GetAddColorScale(EGroupId aGroupId)
    {
        if (aGroupId == EGroupId.Blue || aGroupId == EGroupId.Red)
        {
            return AddColorScale;
        }
        else
        {
            return InitAddColorScale;
        }
    }

}
