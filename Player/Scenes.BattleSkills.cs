// The battle scene's skill parts (Game): the skill info window a held card or special shows, a card's
// attribute change badge and its flight to the owner's name plate, and the buff and debuff effects
// on each hero.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameSkills(GameObject game)
    {
        // The skill info window: the skill's name and detail on a window tinted by the card's attribute,
        // which fades and slides in and out (the CARD texts, which the skill names are, kept loaded as Main reads them too).
        var info = Child(game, "AcBattleGuiSkillInfoWindow");
        var window = Blank(info.gameObject, "Window");
        var fade = window.AddComponent<uTools.uTweenAlpha>();
        fade._canvasGroup = window.AddComponent<CanvasGroup>();
        fade.from = 0f;
        var slide = window.AddComponent<uTools.uTweenPosition>();
        slide.from = new Vector3(0, -20, 0);
        foreach (var tween in new uTools.uTweener[] { fade, slide }) tween.duration = 0.2f;
        Set(info, "m_goTwTarget", window);
        Set(info, "m_twInitialAlpha", fade);
        Set(info, "m_twInitialPosition", slide);
        Set(info, "m_twListOpenClose", new uTools.uTweener[] { fade, slide });
        Set(info, "m_imgWindow", window.AddComponent<Image>());
        Set(info, "m_txtSkillName", Child<Text>(window, "SkillName"));
        Set(info, "m_txtSkillInfo", Child<Text>(window, "SkillInfo"));
        var texts = Child(info.gameObject, "AcMasterDataTextLoader");
        Set(texts, "m_loadingTextGroup", TEXT_GROUP_INDEX.CARD);
        Set(texts, "isReleaseOnDestroy", false);

        // A card equipped: the badge with the new attribute's icon on its colour, shown for its open tween (1 s).
        var badge = Child(game, "AcBattleGuiDeciAttributeChange");
        var target = Child(badge.gameObject, "AcTweenTarget");
        var shown = Blank(target.gameObject, "Badge");
        Set(target, "m_goTarget", shown);
        Set(badge, "m_twTarget", target);
        Set(badge, "m_imgBg", Child<Image>(shown, "Bg"));
        Set(badge, "m_uguiImgAttribute", Child(shown, "AcUguiImage"));
        Set(badge, "m_twgrpOpen", Group(shown, "TweenOpen", 1f));

        // ... and its icon's flight from the card to the owner's name plate; the flight's end hides the icon.
        var navi = Child(game, "AcBattleGuiAttributeChangeNaviEffect");
        var icon = Child<Image>(navi.gameObject, "Icon");
        var flight = icon.gameObject.AddComponent<uTools.uTweenPosition>();
        flight.duration = 0.5f;
        flight.enabled = false;
        flight.onFinished.AddListener(Handler(navi, "OnTweenEnd"));
        Set(navi, "m_imgIcon", icon);
        Set(navi, "m_twPos", flight);
        Set(navi, "m_twgrpPlay", Group(icon.gameObject, "TweenPlay"));

        // The buff and debuff effects: each hero as it is registered gets the base ring (Fx/fx_buff_base, hidden until
        // a common buff shows); the attack up and defence down effects the cards' skills give (1 and 2) show it.
        var effects = Child(game, "AcBattleBuffDebuffEffectManager");
        Set(effects, "m_effBuffBase", new AcBattleBuffDebuffEffectSetting { EffectName = "fx_buff_base" });
        Set(effects, "m_effAttackUp", new AcBattleBuffDebuffEffectSetting { EffectName = "fx_buff_attack_up" });
        Set(effects, "m_effDefenceDown", new AcBattleBuffDebuffEffectSetting { EffectName = "fx_debuff_defence_down" });
    }
}
