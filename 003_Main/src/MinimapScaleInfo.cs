/*
 * Serializable record of two floats: a minimap scale and a scale for its icons.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UniRx;

/// <summary>
/// 自動生成します。手動で弄らないでください。
/// GeneratorType = "MinimapScaleInfo"
/// </summary>
[Serializable()]
public class MinimapScaleInfo {
    public float map_scale;

    public float icon_scale;

}
