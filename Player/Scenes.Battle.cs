// The battle scene's parts (Game): the battle's master tables, and the battle GUI that the jobs' code
// opens or reads, wired as the scene file wires them: the deck (four cards and the hero), the AI
// button, the chat with its phrases and messages, and the result root. Tweens are short alpha tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameBattle(GameObject game)
    {
        // The hero state and move tables, held with the other battle tables (kept across scenes).
        var tables = GameObject.Find("AcStaticSystem").transform.Find("MasterData").gameObject;
        foreach (var table in new[] { "AcMasterDataHeroState", "AcMasterDataHeroMove", "AcMasterDataExItemMessage" })
            if (UnityEngine.Object.FindObjectOfType(GameAssembly.GetType(table)) == null) Add(tables, table);

        // The lands' team colour materials, one per group id (a land held by neither group is Free).
        var landColors = new AcStageLandFxKeyColorMaterials();
        foreach (var set in new[] { "m_TeamColorMaterials", "m_TeamColorMaterialsNonBloom" })
        {
            var materials = new Material[(int)EGroupId.Free + 1];
            for (int i = 0; i < materials.Length; i++) materials[i] = new Material((Shader)null);
            Set(landColors, set, materials);
        }
        Set(game.GetComponentInChildren(GameAssembly.GetType("AcStageLandFxManager"), true), "m_KeyColorMaterials", landColors);

        // The tutorial windows' texts.
        Set(Child(game, "AcMasterDataTextLoader"), "m_loadingTextGroup", TEXT_GROUP_INDEX.TUTORIAL);

        // The stick reads the drag area beside it.
        Set(game.GetComponentInChildren(GameAssembly.GetType("AcBattleStickInput"), true), "m_dragArea",
            game.GetComponentInChildren(GameAssembly.GetType("AcBattleStickDragArea"), true));

        // The compass's zoom steps and its lines (none).
        var compass = game.GetComponentInChildren(GameAssembly.GetType("AcBattleCompass"), true);
        Set(compass, "m_miniMapScaleList", new[] { new MinimapScaleInfo { map_scale = 1f, icon_scale = 1f } });
        Set(compass, "m_imageLines", new Image[0]);
        Set(compass, "m_hideLineTweeners", new uTools.uTweener[0]);

        // The deck: a card per slot (drag up: its skill; drag down: equip it) and the hero's special.
        var cards = Child(game, "AcBattleDeckCardManager");
        var cardList = Array.CreateInstance(GameAssembly.GetType("AcBattleGuiDeckCard"), 4);
        for (int i = 0; i < cardList.Length; i++)
        {
            var card = Child(cards.gameObject, "AcBattleGuiDeckCard");
            card.name = "DeckCard" + i;
            Set(card, "m_slotNo", i);
            Set(card, "m_btn", card.gameObject.AddComponent<Button>());
            Set(card, "m_cardImage", CardImage(card.gameObject));
            Set(card, "m_twListEquip", Tweens(card.gameObject, "TweenEquip"));
            Set(card, "m_imgBlockTarget", new Image[0]);
            cardList.SetValue(card, i);
        }
        Set(cards, "m_deckCardList", cardList);
        var heroes = Child(game, "AcBattleDeckHeroManager");
        var hero = Child(heroes.gameObject, "AcBattleGuiDeckHero");
        hero.name = "DeckHero";
        Set(hero, "m_btn", hero.gameObject.AddComponent<Button>());
        Set(hero, "m_cardImage", CardImage(hero.gameObject));
        Set(hero, "m_goUsableList", new GameObject[0]);
        Set(hero, "m_imgBlockList", new Image[0]);
        Set(hero, "m_imgTeamColor", new Graphic[0]);
        Set(heroes, "m_deckHero", hero);

        // The kill info (the killer's panel when the player's hero dies): a card per deck slot, each with its
        // rarity, the attribute it has the advantage over and its ratio text.
        var killInfo = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiKillPlayerInfoManager"), true);
        var killPanel = Child(killInfo.gameObject, "AcBattleGuiKillPlayerInfo");
        killPanel.name = "m_killPlayerInfo";
        Set(killInfo, "m_killPlayerInfo", killPanel);
        var killCards = new AcUguiImageBgFgPair[AcGameDefine.CARD_SLOT_MAX];
        var rarities = new Image[killCards.Length];
        var attributes = new Image[killCards.Length];
        var ratios = new Text[killCards.Length];
        for (int i = 0; i < killCards.Length; i++)
        {
            killCards[i] = Child<AcUguiImageBgFgPair>(killPanel.gameObject, "Card" + i);
            rarities[i] = Child<Image>(killCards[i].gameObject, "Rarity");
            attributes[i] = Child<Image>(killCards[i].gameObject, "Attribute");
            ratios[i] = Child<Text>(killCards[i].gameObject, "AttributeText");
        }
        Set(killPanel, "m_cardList", killCards);
        Set(killPanel, "m_imgCardRarityList", rarities);
        Set(killPanel, "m_imgCardAttributeList", attributes);
        Set(killPanel, "m_txtCardAttributeList", ratios);

        // Auto-play: the AI button switches the player's hero to its behaviour tree and back.
        var ai = Child(game, "AcBattleGuiAiButton");
        ai.gameObject.AddComponent<Button>().onClick.AddListener(Handler(ai, "OnButtonAi"));

        Chat(game);

        // The result window's next, like-all and follow-all buttons, and each row's follow, good and bad.
        var result = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiResultInfo"), true);
        foreach (var button in new[] { "m_btnResultNext:OnClickNext", "m_btnResultLikeIt:OnClickLikeIt", "m_btnResultFollow:OnClickFollow" })
        {
            var names = button.Split(':');
            var tap = Child<Button>(result.gameObject, names[0]);
            tap.onClick.AddListener(Handler(result, names[1]));
            Set(result, names[0], tap);
        }
        // The next, like-all, follow-all and exit buttons are the window's button list, hidden until the result opens.
        Set(result, "m_goResultButtonList", Array.ConvertAll(new[] { "m_btnResultNext", "m_btnResultLikeIt", "m_btnResultFollow", "m_btnResultExit" },
            name => result.transform.Find(name).gameObject));
        foreach (var row in result.GetComponentsInChildren(GameAssembly.GetType("AcBattleGuiResultInfoPlayer"), true))
        {
            foreach (var honor in new[] { "Follow", "Good", "Bad" })
                row.transform.Find(honor).GetComponent<Button>().onClick.AddListener(Handler(row, "OnButton" + honor));
            // The buttons' images switch when pushed: good, bad, follow.
            var images = new[] { "Good", "Bad", "Follow" };
            var switches = Array.CreateInstance(GameAssembly.GetType("AcUguiImageSwitch"), images.Length);
            for (int i = 0; i < images.Length; i++)
                switches.SetValue(row.transform.Find(images[i]).gameObject.AddComponent(GameAssembly.GetType("AcUguiImageSwitch")), i);
            Set(row, "m_imgSwitchList", switches);
        }

        // The follow limit's warning, hidden until the follows pushed pass the limit.
        var limit = Child(result.gameObject, "AcTweenTarget");
        limit.name = "FollowLimit";
        var warning = Blank(limit.gameObject, "Warning");
        warning.SetActive(false);
        Set(limit, "m_goTarget", warning);
        Set(result, "m_twtgtFollowLimit", limit);

        // The end of the battle: the calls (finish, win or lose, rewards), the single challenge's result
        // (retry or close) and the result root's steps.
        var gui = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiController"), true);
        Set(gui, "m_pfbChallengeResult", Resources.Load<GameObject>("Scene/ChallengeResult"));
        Child(game, "AcBattleGuiResultRoot");
        Child(game, "AcBattleGuiGameCallManager");

        // The damage and heal numbers a hit emits (AcBattlePlayer.OnDamage): a pool of the damage prefab on a
        // screen rect, with the heal and damage colours (their labels' texts are loaded at Boot).
        var damage = Blank(game, "AcBattleGuiPlayerDamageManager");
        damage.AddComponent<RectTransform>();
        var damages = Add(damage, "AcBattleGuiPlayerDamageManager");
        Set(damages, "m_pfbDamage", Resources.Load<GameObject>("Scene/PlayerDamage"));
        Set(damages, "m_colHeal", Color.green);
        Set(damages, "m_colDamage", Color.red);
    }

    /// <summary>
    /// The chat: a trigger (tab) per phrase page opens the stamp window of phrase elements (the
    /// phrase table and its texts); tapping one posts it, and the message manager shows it as a
    /// floating comment (its prefab: a message with its tween group, texts and root).
    /// </summary>
    static void Chat(GameObject game)
    {
        var chat = Child(game, "AcBattleGuiChat");
        if (chat == null) return;
        var window = Blank(chat.gameObject, "StampWindow");
        Set(chat, "m_goStampWindow", window);
        Set(chat, "m_twGroup", Group(window, "TweenStamp"));
        var elements = Array.CreateInstance(GameAssembly.GetType("AcBattleGuiChatElement"), 8);
        for (int i = 0; i < elements.Length; i++)
        {
            var element = Child(window, "AcBattleGuiChatElement");
            element.name = "Phrase" + i;
            element.gameObject.AddComponent<Button>().onClick.AddListener(Handler(element, "OnButtonRemark"));
            elements.SetValue(element, i);
        }
        Set(chat, "m_chatElementList", elements);
        var triggers = Array.CreateInstance(GameAssembly.GetType("AcBattleGuiChatTrigger"), 2);
        for (int i = 0; i < triggers.Length; i++)
        {
            var trigger = Child(chat.gameObject, "AcBattleGuiChatTrigger");
            trigger.name = "ChatTab" + i;
            Set(trigger, "m_tabId", i);
            var button = trigger.gameObject.AddComponent<Button>();
            button.onClick.AddListener(Handler(trigger, "OnButtonChat"));
            Set(trigger, "m_btn", button);
            Set(trigger, "m_twgrpShow", Group(trigger.gameObject, "TweenShow"));
            triggers.SetValue(trigger, i);
        }
        Set(chat, "m_chatTrigger", triggers);

        var messages = Child(game, "AcBattleGuiNicoChatMessageManager");
        // The phrases' texts, kept loaded with the messages (the chat itself is off for spectators).
        var texts = Child(messages.gameObject, "AcMasterDataTextLoader");
        Set(texts, "m_loadingTextGroup", TEXT_GROUP_INDEX.EXITEM);
        Set(messages, "m_pfbChatMessage", Resources.Load<GameObject>("Scene/ChatMessage"));
        Set(messages, "m_posOffsetYCenterList", new[] { 100f, 0f, -100f });
    }

    /// <summary>A deck card's image: the card art (AcUguiImage) and its appear, skill and equip tweens; the end of the skill tween puts the card back.</summary>
    static Component CardImage(GameObject parent)
    {
        var image = Child(parent, "AcBattleGuiDeckCardImage");
        Set(image, "m_uguiImage", Child(image.gameObject, "AcUguiImage"));
        foreach (var list in new[] { "m_twListApear", "m_twListSkillSetup", "m_twListSelect", "m_twListEquipSetup", "m_twListEquipExec" })
            Set(image, list, Tweens(image.gameObject, list.Substring(2)));
        var exec = Tweens(image.gameObject, "TwListSkillExec");
        exec[0].onFinished.AddListener(Handler(image, "CbPlayTweenSkillExec"));
        Set(image, "m_twListSkillExec", exec);
        return image;
    }

    /// <summary>One short alpha tween (0.2 s unless given) on a child of that name, as a tween list.</summary>
    static uTools.uTweener[] Tweens(GameObject parent, string name, float duration = 0.2f)
    {
        var tween = Child<uTools.uTweenAlpha>(parent, name);
        tween.duration = duration;
        tween.enabled = false;
        return new uTools.uTweener[] { tween };
    }

    /// <summary>A tween group (AcUguiTweenGroup) of one tween (0.2 s unless given).</summary>
    static Component Group(GameObject parent, string name, float duration = 0.2f)
    {
        var group = Child(parent, "AcUguiTweenGroup");
        group.name = name;
        Set(group, "TweenList", Tweens(group.gameObject, "Tween", duration));
        return group;
    }
}
