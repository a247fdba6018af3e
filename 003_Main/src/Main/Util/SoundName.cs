namespace Main.Util
{
    /// <summary>
    /// BGM の名前を表す列挙型
    /// </summary>
    public enum SoundBgm
    {
        /// <summary>
        /// アイリスBGM_イントロ
        /// </summary>
        BGM_HERO_CG00_INTRO,
        /// <summary>
        /// アイリスBGM
        /// </summary>
        BGM_HERO_CG00_LOOP,
        /// <summary>
        /// マドカBGM_イントロ
        /// </summary>
        BGM_HERO_CM00_INTRO,
        /// <summary>
        /// マドカBGM
        /// </summary>
        BGM_HERO_CM00_LOOP,
        /// <summary>
        /// ディーヴァBGM_イントロ
        /// </summary>
        BGM_HERO_DV00_INTRO,
        /// <summary>
        /// ディーヴァBGM
        /// </summary>
        BGM_HERO_DV00_LOOP,
        /// <summary>
        /// イノリBGM_イントロ
        /// </summary>
        BGM_HERO_EX00_INTRO,
        /// <summary>
        /// イノリBGM
        /// </summary>
        BGM_HERO_EX00_LOOP,
        /// <summary>
        /// ホタルBGM_イントロ
        /// </summary>
        BGM_HERO_FG00_INTRO,
        /// <summary>
        /// ホタルＢＧＭ
        /// </summary>
        BGM_HERO_GB00_INTRO,
        /// <summary>
        /// ホタルＢＧＭ
        /// </summary>
        BGM_HERO_GB00_LOOP,
        /// <summary>
        /// コトネBGM_イントロ
        /// </summary>
        BGM_HERO_GD00_INTRO,
        /// <summary>
        /// コトネBGM
        /// </summary>
        BGM_HERO_GD00_LOOP,
        /// <summary>
        /// ジズBGM_イントロ
        /// </summary>
        BGM_HERO_GS00_INTRO,
        /// <summary>
        /// ジズBGM
        /// </summary>
        BGM_HERO_GS00_LOOP,
        /// <summary>
        /// ハクBGM_イントロ
        /// </summary>
        BGM_HERO_HM00_INTRO,
        /// <summary>
        /// ハクBGM
        /// </summary>
        BGM_HERO_HM00_LOOP,
        /// <summary>
        /// ミズハBGM_イントロ
        /// </summary>
        BGM_HERO_IG00_INTRO,
        /// <summary>
        /// ミズハBGM
        /// </summary>
        BGM_HERO_IG00_LOOP,
        /// <summary>
        /// ジュナBGM_イントロ
        /// </summary>
        BGM_HERO_JN00_INTRO,
        /// <summary>
        /// ジュナBGM
        /// </summary>
        BGM_HERO_JN00_LOOP,
        /// <summary>
        /// カイトBGM_イントロ
        /// </summary>
        BGM_HERO_JT00_INTRO,
        /// <summary>
        /// カイトBGM
        /// </summary>
        BGM_HERO_JT00_LOOP,
        /// <summary>
        /// ヘレネBGM_イントロ
        /// </summary>
        BGM_HERO_KZ00_INTRO,
        /// <summary>
        /// ヘレネBGM
        /// </summary>
        BGM_HERO_KZ00_LOOP,
        /// <summary>
        /// ルドラBGM_イントロ
        /// </summary>
        BGM_HERO_MG00_INTRO,
        /// <summary>
        /// ルドラBGM
        /// </summary>
        BGM_HERO_MG00_LOOP,
        /// <summary>
        /// メイアBGM_イントロ
        /// </summary>
        BGM_HERO_MK00_INTRO,
        /// <summary>
        /// メイアBGM
        /// </summary>
        BGM_HERO_MK00_LOOP,
        /// <summary>
        /// サアヤBGM_イントロ
        /// </summary>
        BGM_HERO_NT00_INTRO,
        /// <summary>
        /// サアヤBGMミックス
        /// </summary>
        BGM_HERO_NT00_LOOP,
        /// <summary>
        /// アカリＢＧＭ
        /// </summary>
        BGM_HERO_PG00_INTRO,
        /// <summary>
        /// アカリＢＧＭ
        /// </summary>
        BGM_HERO_PG00_LOOP,
        /// <summary>
        /// ヒビキBGM_イントロ
        /// </summary>
        BGM_HERO_RB00_INTRO,
        /// <summary>
        /// ヒビキBGM
        /// </summary>
        BGM_HERO_RB00_LOOP,
        /// <summary>
        /// アロマBGM_イントロ
        /// </summary>
        BGM_HERO_SC00_INTRO,
        /// <summary>
        /// アロマBGM
        /// </summary>
        BGM_HERO_SC00_LOOP,
        /// <summary>
        /// カナタBGM_イントロ
        /// </summary>
        BGM_HERO_SL00_INTRO,
        /// <summary>
        /// カナタBGM
        /// </summary>
        BGM_HERO_SL00_LOOP,
        /// <summary>
        /// マオBGM_イントロ
        /// </summary>
        BGM_HERO_SR00_INTRO,
        /// <summary>
        /// マオBGM
        /// </summary>
        BGM_HERO_SR00_LOOP,
        /// <summary>
        /// Epica Im Musicum_intro
        /// </summary>
        BGM_MAIN01_INTRO,
        /// <summary>
        /// Epica Im Musicum
        /// </summary>
        BGM_MAIN01_LOOP,
        /// <summary>
        /// 最終ステージBGM_イントロ
        /// </summary>
        BGM_STAGE_ST08_INTRO,
        /// <summary>
        /// 最終ステージBGM
        /// </summary>
        BGM_STAGE_ST08_LOOP,
    }

    /// <summary>
    /// メイン画面用SEの名前を表す列挙型
    /// </summary>
    public enum SoundSeMain
    {
        /// <summary>
        /// 客席が盛り上がる音
        /// </summary>
        SE_UI_AUDIENCE00,
        /// <summary>
        /// 客席が盛り上がる音
        /// </summary>
        SE_UI_AUDIENCE01,
        /// <summary>
        /// バトルランク（バンド称号）ダウン
        /// </summary>
        SE_UI_BATTLERANK_DOWN00,
        /// <summary>
        /// バトルランク（バンド称号）アップ
        /// </summary>
        SE_UI_BATTLERANK_UP00,
        /// <summary>
        /// キャンセル
        /// </summary>
        SE_UI_CANCEL00,
        /// <summary>
        /// ヒーローカードが変わる瞬間
        /// </summary>
        SE_UI_CARD_CHANGE00,
        /// <summary>
        /// ヒーローカードが右から出てくる音
        /// </summary>
        SE_UI_CARD_CHANGE01,
        /// <summary>
        /// カード入手（ヒーローカードの限界突破演出で使用）
        /// </summary>
        SE_UI_CARD_ENERGY_ADD00,
        /// <summary>
        /// レベルスケール_成長限界
        /// </summary>
        SE_UI_CARD_LEVELMAX00,
        /// <summary>
        /// レベルスケール_レベルアップ
        /// </summary>
        SE_UI_CARD_LEVELUP00,
        /// <summary>
        /// ヒーローカード限界突破
        /// </summary>
        SE_UI_CARD_LIMITBREAK00,
        /// <summary>
        /// ガチャ結果演出（期待、タッチなし）
        /// </summary>
        SE_UI_CARDGACHA_EFFECT00,
        /// <summary>
        /// ガチャタッチ通常演出（レッド出現）
        /// </summary>
        SE_UI_CARDGACHA_RESULT00,
        /// <summary>
        /// ガチャタッチ通常演出（ゴールド出現）
        /// </summary>
        SE_UI_CARDGACHA_RESULT01,
        /// <summary>
        /// ガチャタッチ通常演出（プラチナ※ダイヤKIRAR出現）
        /// </summary>
        SE_UI_CARDGACHA_RESULT02,
        /// <summary>
        /// ガチャタッチ一括演出（プラチナ※ダイヤKIRAR出現）
        /// </summary>
        SE_UI_CARDGACHA_RESULT03,
        /// <summary>
        /// ガチャ開始時スケジューラー（エフェクトのスタート音）
        /// </summary>
        SE_UI_CARDGACHA_START00,
        /// <summary>
        /// ガチャ結果演出（期待、タッチなし）
        /// </summary>
        SE_UI_HEROGACHA_EFFECT00,
        /// <summary>
        /// ヒーローガチャループ音
        /// </summary>
        SE_UI_HEROGACHA_LOOP00,
        /// <summary>
        /// ガチャタッチ演出（SSRヒーローメダル出現）
        /// </summary>
        SE_UI_HEROGACHA_RESULT00,
        /// <summary>
        /// ヒーローメダル　期待演出（昇格演出）
        /// </summary>
        SE_UI_HEROMEDAL_EFFECT00,
        /// <summary>
        /// メダル獲得音（単色）
        /// </summary>
        SE_UI_HEROMEDAL_RESULT00,
        /// <summary>
        /// メダル獲得音（２色ミックス）
        /// </summary>
        SE_UI_HEROMEDAL_RESULT01,
        /// <summary>
        /// メダル獲得音（SSRメダルミックス）
        /// </summary>
        SE_UI_HEROMEDAL_RESULT02,
        /// <summary>
        /// 上昇音
        /// </summary>
        SE_UI_LEVELUP00,
        /// <summary>
        /// 決定
        /// </summary>
        SE_UI_OK00,
        /// <summary>
        /// お金支払い
        /// </summary>
        SE_UI_PAY_MONEY00,
        /// <summary>
        /// プライム買い物音
        /// </summary>
        SE_UI_PEY_PRIME00,
        /// <summary>
        /// ミッションクリア報酬音
        /// </summary>
        SE_UI_REWARD00,
        /// <summary>
        /// システムOFF音
        /// </summary>
        SE_UI_SYSEM_OFF00,
        /// <summary>
        /// システムON音
        /// </summary>
        SE_UI_SYSEM_ON00,
        /// <summary>
        /// 触る音
        /// </summary>
        SE_UI_TAP00,
        /// <summary>
        /// ウインドウが閉じる音
        /// </summary>
        SE_UI_WINDOW_CLOSE00,
        /// <summary>
        /// ウインドウが開く音
        /// </summary>
        SE_UI_WINDOW_OPEN00,
        /// <summary>
        /// チャット
        /// </summary>
        SE_UI_CHAT00,
        /// <summary>
        /// 合宿終了時
        /// </summary>
        SE_UI_COMP_END00,
        /// <summary>
        /// 合宿グラフ更新
        /// </summary>
        SE_UI_COMP_GRAPH00,
        /// <summary>
        /// 合宿グラフを押下時
        /// </summary>
        SE_UI_COMP_GRAPH01,
        /// <summary>
        /// 合宿敗北時
        /// </summary>
        SE_UI_COMP_LOSE00,
        /// <summary>
        /// 主人公パラメータアップ
        /// </summary>
        SE_UI_COMP_POINT00,
        /// <summary>
        /// 仲間パラメータアップ
        /// </summary>
        SE_UI_COMP_POINT01,
        /// <summary>
        /// 主人公パラメータダウン
        /// </summary>
        SE_UI_COMP_POINT02,
        /// <summary>
        /// 仲間パラメータダウン
        /// </summary>
        SE_UI_COMP_POINT03,
        /// <summary>
        /// 対戦相手パラメータアップ
        /// </summary>
        SE_UI_COMP_POINT04,
        /// <summary>
        /// 合宿開始時決定
        /// </summary>
        SE_UI_COMP_START00,
        /// <summary>
        /// 熱血アップ時
        /// </summary>
        SE_UI_COMP_VIGOR00,
        /// <summary>
        /// 冷静アップ時
        /// </summary>
        SE_UI_COMP_VIGOR01,
        /// <summary>
        /// 熱血ダウン時
        /// </summary>
        SE_UI_COMP_VIGOR02,
        /// <summary>
        /// 冷静ダウン時
        /// </summary>
        SE_UI_COMP_VIGOR03,
        /// <summary>
        /// 合宿勝利音
        /// </summary>
        SE_UI_COMP_WIN00,
    }
}
