/*
 * Describes a header entry in the mission list through serialized type, text ids, icon path and
 * colour. The title and memo properties turn their text ids into display text. Each parses its id
 * as the name of a TEXT_ID_MAIN member and looks that value up in the MAIN text group. A null or
 * empty id yields an empty string.
 */
using System;
using UnityEngine;

namespace Main.Sns.Mission
{
    /// <summary>
    /// SNS mission header data structure
    /// </summary>
    [Serializable]
    public struct MissionHeader
    {
        public int type;
        public string titleId;
#pragma warning disable CS0649
        public string memoId;
        public string txtIconPath;
        public Color color;
#pragma warning restore CS0649
        public string title
        {
            get
            {
                if (this.titleId != null && this.titleId != string.Empty)
                {
                    Type type = typeof(TEXT_ID_MAIN);
                    // The id must be the exact name of a TEXT_ID_MAIN member. Enum.Parse throws
                    // ArgumentException for any other name.
                    int value = (int)Enum.Parse(type, this.titleId);
                    return AcTextSetter.GetText(TEXT_GROUP_INDEX.MAIN, value);
                }
                return string.Empty;
            }
        }

        public string memo
        {
            get
            {
                if (this.memoId != null && this.memoId != string.Empty)
                {
                    Type type = typeof(TEXT_ID_MAIN);
                    // memo resolves its id in the same way as title.
                    int value = (int)Enum.Parse(type, this.memoId);
                    return AcTextSetter.GetText(TEXT_GROUP_INDEX.MAIN, value);
                }
                return string.Empty;
            }
        }
    }
}
