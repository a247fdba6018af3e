/*
 * Holds the scene name strings passed to the scene manager. SceneNameList gathers all of them into
 * one array in a fixed order: Boot, Main, Game, the ten stage_match_test entries, and matching.
 */
using UnityEngine;

public static class  AcSceneNameDefine
{
    public static string Boot                   = "Boot";
    public static string Main                   = "Main";
    public static string Game                   = "Game";

    public static string stage_match_test00         = "stage_match_test00";
    public static string stage_match_test01         = "stage_match_test01";
    public static string stage_match_test02         = "stage_match_test02";
    public static string stage_match_test03         = "stage_match_test03";
    public static string stage_match_test04         = "stage_match_test04";
    public static string stage_match_test05         = "stage_match_test05";
    public static string stage_match_test06         = "stage_match_test06";
    public static string stage_match_test07         = "stage_match_test07";
    public static string stage_match_test08         = "stage_match_test08";
    public static string stage_match_test09         = "stage_match_test09";

    public static string matching             = "matching";
    /// <summary>
    /// The array is filled from the fields' values when the class initializes, since static
    /// initializers run in text order after the fields above. Assigning a new value to one of those
    /// fields later does not change the array entry.
    /// </summary>
    public static string[] SceneNameList = new string[]
    {
        Boot,
        Main,
        Game,

        stage_match_test00,
        stage_match_test01,
        stage_match_test02,
        stage_match_test03,
        stage_match_test04,
        stage_match_test05,
        stage_match_test06,
        stage_match_test07,
        stage_match_test08,
        stage_match_test09,

        matching,
    };

}
