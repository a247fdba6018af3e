// The Game scene's score parts: the base score (each team's land count as a number sprite), the
// level-up stars, the damage direction arrows, the death effect's watcher, and the result's base
// record with the land watcher it reads. Tweens are short alpha tweens (Group).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameScore(GameObject game)
    {
        // The base score: per team its flash (tween target and group), its sign, and its score image on its root.
        var score = Child(game, "AcBattleGuiBaseDestruction");
        foreach (var team in new[] { "Blue", "Red" })
        {
            var flash = Child(score.gameObject, "AcTweenTarget");
            flash.name = "Flash" + team;
            Set(flash, "m_goTarget", flash.gameObject);
            Set(score, "m_twtgt" + team, flash);
            Set(score, "m_twgrp" + team, Group(flash.gameObject, "TweenFlash"));
            Set(score, "m_goTeamSign" + team, Blank(score.gameObject, "Sign" + team));
            var root = Child<RectTransform>(score.gameObject, "Score" + team);
            Set(score, "m_tfScore" + team + "Root", root);
            Set(score, "m_imgScore" + team + "List", new[] { Child<Image>(root.gameObject, "Num") });
        }

        // The level-up stars: the star root (its own tween target, hidden when its open tween ends) and a
        // star tween per level up to BT_LV_MAX (10).
        var levelUp = Child(game, "AcBattleGuiLevelUpManager");
        var starRoot = Blank(levelUp.gameObject, "AwakeStar");
        Set(levelUp, "m_goAwakeStarRoot", starRoot);
        var starTarget = Add(starRoot, "AcTweenTarget");
        Set(starTarget, "m_goTarget", starRoot);
        Set(levelUp, "m_twtgtAwakeStarRoot", starTarget);
        Set(levelUp, "m_twgrpAwakeStarOpen", Group(starRoot, "TweenOpen", 1f));
        var stars = Child(levelUp.gameObject, "AcUguiTweenGroup");
        stars.name = "Stars";
        var starTweens = new uTools.uTweener[10];
        for (int i = 0; i < starTweens.Length; i++) starTweens[i] = Tweens(stars.gameObject, "Star" + (i + 1))[0];
        Set(stars, "TweenList", starTweens);
        Set(levelUp, "m_twgrpStarGet", stars);

        // The damage direction: an arrow per enemy (three), turned on the screen by the main camera; an
        // arrow shows for 1 s when its enemy hits the player's hero.
        var direction = Blank(game, "AcBattleGuiDamageDirectionManager");
        var screen = direction.AddComponent<RectTransform>();
        var directions = Add(direction, "AcBattleGuiDamageDirectionManager");
        var arrows = System.Array.CreateInstance(GameAssembly.GetType("AcBattleGuiDamageDirection"), 3);
        for (int i = 0; i < arrows.Length; i++)
        {
            var arrow = Child(direction, "AcBattleGuiDamageDirection");
            arrow.name = "Direction" + i;
            var image = Child<Image>(arrow.gameObject, "Arrow");
            image.gameObject.SetActive(false);
            var target = Add(arrow.gameObject, "AcTweenTarget");
            Set(target, "m_goTarget", image.gameObject);
            Set(arrow, "m_twTarget", target);
            var emit = Group(arrow.gameObject, "TweenEmit", 1f);
            ((uTools.uTweener[])Field(emit, "TweenList"))[0].onFinished.AddListener(Handler(arrow, "OnTweenEnd"));
            Set(arrow, "m_twgrpEmitDamage", emit);
            Set(arrow, "m_rect", screen);
            arrows.SetValue(arrow, i);
        }
        Set(directions, "m_damageDirList", arrows);
        Set(directions, "m_mainCamera", MainCamera(game));

        // A dead hero's death effect: it keeps each hero's colliders and revives them (no caller emits its Death).
        Child(game, "AcBattleFxHeroDeathVoxel");

        // The result's base record: the two team scores on their roots and a base icon per land (three),
        // sorted by the land watcher's record of when each changed hands.
        Child(game, "AcBattleGuiStageBaseObserver");
        var result = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiResultInfo"), true);
        var record = Child(result.gameObject, "AcBattleGuiResultInfoBaseDestruction");
        var scoreRoots = Objects(record.gameObject, "ScoreRoot", 2);
        var scores = new Image[2];
        for (int i = 0; i < scores.Length; i++)
        {
            scoreRoots[i].SetActive(true);
            scores[i] = Child<Image>(scoreRoots[i], "Num");
        }
        Set(record, "m_goScoreRootList", scoreRoots);
        Set(record, "m_imgScoreList", scores);
        var bases = Objects(record.gameObject, "Base", 3);
        foreach (var land in bases)
        {
            land.SetActive(true);
            land.AddComponent<Image>();
        }
        Set(record, "m_goBaseList", bases);
    }
}
