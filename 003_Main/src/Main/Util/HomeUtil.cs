/*
 * Gives the home screen a set of argument-free or one-argument entry points, each of which either
 * plays one fixed main sound effect or sets one named parameter on the hero Animator. The sound
 * methods pass a SoundSeMain value to the inherited PlaySe, which lowercases the enum name into
 * the file name handed to AcAudioManager. The Animator methods get the animator through the
 * inherited Anim(), which asks the HeroManager singleton on every call, and they do nothing when
 * it returns null. No state is kept here, so the methods can be called in any order.
 */
using UnityEngine;
using Main;
using Main.Common;
using Main.World;
using structure;
using UniRx;

namespace Main.Util
{
	/// <summary>
	/// Adds only fixed-argument shortcuts to HomeUtilBase, and every sound and Animator call goes
	/// through the base class. Changing how sound names resolve or which animator is targeted
	/// therefore happens there, not here.
	/// </summary>
	public class HomeUtil : HomeUtilBase
	{
		/// <summary>
		/// SE再生・観客歓声
		/// </summary>
		public void SE_UI_AUDIENCE00()
		{
			// Resolves to the file "se_ui_audience00", because SoundSeMainExt.Name lowercases the
			// enum's ToString(). The sound is played with the loop flag false.
			PlaySe( SoundSeMain.SE_UI_AUDIENCE00 );
		}
		/// <summary>
		/// SE再生・観客歓声
		/// </summary>
		public void SE_UI_AUDIENCE01()
		{
			PlaySe( SoundSeMain.SE_UI_AUDIENCE01 );
		}
		/// <summary>
		/// SE再生・ランクダウン
		/// </summary>
		public void SE_UI_BATTLERANK_DOWN00()
		{
			PlaySe( SoundSeMain.SE_UI_BATTLERANK_DOWN00 );
		}
		/// <summary>
		/// SE再生・ランクアップ
		/// </summary>
		public void SE_UI_BATTLERANK_UP00()
		{
			PlaySe( SoundSeMain.SE_UI_BATTLERANK_UP00 );
		}
		/// <summary>
		/// SE再生・前へ戻る系ボタン
		/// </summary>
		public void SE_UI_CANCEL00()
		{
			PlaySe( SoundSeMain.SE_UI_CANCEL00 );
		}
		/// <summary>
		/// SE再生・カード変更
		/// </summary>
		public void SE_UI_CARD_CHANGE00()
		{
			// Each numbered variant maps to its own file by the same rule, so SE_UI_CARD_CHANGE00
			// and SE_UI_CARD_CHANGE01 play "se_ui_card_change00" and "se_ui_card_change01".
			PlaySe( SoundSeMain.SE_UI_CARD_CHANGE00 );
		}
		/// <summary>
		/// SE再生・カード変更
		/// </summary>
		public void SE_UI_CARD_CHANGE01()
		{
			PlaySe( SoundSeMain.SE_UI_CARD_CHANGE01 );
		}
		/// <summary>
		/// SE再生・カードエナジー追加
		/// </summary>
		public void SE_UI_CARD_ENERGY_ADD00()
		{
			PlaySe( SoundSeMain.SE_UI_CARD_ENERGY_ADD00 );
		}
		/// <summary>
		/// SE再生・カードレベルマックス
		/// </summary>
		public void SE_UI_CARD_LEVELMAX00()
		{
			PlaySe( SoundSeMain.SE_UI_CARD_LEVELMAX00 );
		}
		/// <summary>
		/// SE再生・カードレベルアップ
		/// </summary>
		public void SE_UI_CARD_LEVELUP00()
		{
			PlaySe( SoundSeMain.SE_UI_CARD_LEVELUP00 );
		}
		/// <summary>
		/// SE再生・カード限界突破
		/// </summary>
		public void SE_UI_CARD_LIMITBREAK00()
		{
			PlaySe( SoundSeMain.SE_UI_CARD_LIMITBREAK00 );
		}
		/// <summary>
		/// SE再生・カードガチャ演出
		/// </summary>
		public void SE_UI_CARDGACHA_EFFECT00()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_EFFECT00 );
		}
		/// <summary>
		/// SE再生・カードガチャ結果
		/// </summary>
		public void SE_UI_CARDGACHA_RESULT00()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_RESULT00 );
		}
		/// <summary>
		/// SE再生・カードガチャ結果
		/// </summary>
		public void SE_UI_CARDGACHA_RESULT01()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_RESULT01 );
		}
		/// <summary>
		/// SE再生・カードガチャ結果
		/// </summary>
		public void SE_UI_CARDGACHA_RESULT02()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_RESULT02 );
		}
		/// <summary>
		/// SE再生・カードガチャ結果
		/// </summary>
		public void SE_UI_CARDGACHA_RESULT03()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_RESULT03 );
		}
		/// <summary>
		/// SE再生・カードガチャ開始
		/// </summary>
		public void SE_UI_CARDGACHA_START00()
		{
			PlaySe( SoundSeMain.SE_UI_CARDGACHA_START00 );
		}
		/// <summary>
		/// SE再生・ヒーローガチャ演出
		/// </summary>
		public void SE_UI_HEROGACHA_EFFECT00()
		{
			PlaySe( SoundSeMain.SE_UI_HEROGACHA_EFFECT00 );
		}
		/// <summary>
		/// SE再生・ヒーローガチャ演出（ループ）
		/// </summary>
		public void SE_UI_HEROGACHA_LOOP00()
		{
			// This goes through PlaySe like the others, so it is started with the loop flag false.
			// HomeUtilBase.PlaySeLoop is the form that passes true.
			PlaySe( SoundSeMain.SE_UI_HEROGACHA_LOOP00 );
		}
		/// <summary>
		/// SE再生・ヒーローガチャ結果
		/// </summary>
		public void SE_UI_HEROGACHA_RESULT00()
		{
			PlaySe( SoundSeMain.SE_UI_HEROGACHA_RESULT00 );
		}
		/// <summary>
		/// SE再生・ヒーローメダル演出
		/// </summary>
		public void SE_UI_HEROMEDAL_EFFECT00()
		{
			PlaySe( SoundSeMain.SE_UI_HEROMEDAL_EFFECT00 );
		}
		/// <summary>
		/// SE再生・ヒーローメダル結果
		/// </summary>
		public void SE_UI_HEROMEDAL_RESULT00()
		{
			PlaySe( SoundSeMain.SE_UI_HEROMEDAL_RESULT00 );
		}
		/// <summary>
		/// SE再生・ヒーローメダル結果
		/// </summary>
		public void SE_UI_HEROMEDAL_RESULT01()
		{
			PlaySe( SoundSeMain.SE_UI_HEROMEDAL_RESULT01 );
		}
		/// <summary>
		/// SE再生・ヒーローメダル結果
		/// </summary>
		public void SE_UI_HEROMEDAL_RESULT02()
		{
			PlaySe( SoundSeMain.SE_UI_HEROMEDAL_RESULT02 );
		}
		/// <summary>
		/// SE再生・レベルアップ
		/// </summary>
		public void SE_UI_LEVELUP00()
		{
			PlaySe( SoundSeMain.SE_UI_LEVELUP00 );
		}
		/// <summary>
		/// SE再生・前へ進む系（オーケー系）
		/// </summary>
		public void SE_UI_OK00()
		{
			PlaySe( SoundSeMain.SE_UI_OK00 );
		}
		/// <summary>
		/// SE再生・お金支払い
		/// </summary>
		public void SE_UI_PAY_MONEY00()
		{
			PlaySe( SoundSeMain.SE_UI_PAY_MONEY00 );
		}
		/// <summary>
		/// SE再生・プライム支払い
		/// </summary>
		public void SE_UI_PEY_PRIME00()
		{
			// The enum member is spelled PEY, so the file looked up is "se_ui_pey_prime00".
			// Renaming the member would change the file name it resolves to.
			PlaySe( SoundSeMain.SE_UI_PEY_PRIME00 );
		}
		/// <summary>
		/// SE再生・報酬
		/// </summary>
		public void SE_UI_REWARD00()
		{
			PlaySe( SoundSeMain.SE_UI_REWARD00 );
		}
		/// <summary>
		/// SE再生・スイッチを切る
		/// </summary>
		public void SE_UI_SYSEM_OFF00()
		{
			// The member name SYSEM is used as it stands, which gives the file
			// "se_ui_sysem_off00". The ON variant below follows the same rule.
			PlaySe( SoundSeMain.SE_UI_SYSEM_OFF00 );
		}
		/// <summary>
		/// SE再生・スイッチを入れる
		/// </summary>
        public void SE_UI_SYSEM_ON00()
        {
            PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
        }
		/// <summary>
		/// SE再生・タップ
		/// </summary>
		public void SE_UI_TAP00()
		{
			PlaySe( SoundSeMain.SE_UI_TAP00 );
		}
		/// <summary>
		/// SE再生・ウィンドウを閉じる
		/// </summary>
		public void SE_UI_WINDOW_CLOSE00()
		{
			PlaySe( SoundSeMain.SE_UI_WINDOW_CLOSE00 );
		}
		/// <summary>
		/// SE再生・ウィンドウを開く
		/// </summary>
		public void SE_UI_WINDOW_OPEN00()
		{
			PlaySe( SoundSeMain.SE_UI_WINDOW_OPEN00 );
		}
        /// <summary>
        /// SE再生・チャット
        /// </summary>
        public void SE_UI_CHAT00()
        {
            PlaySe(SoundSeMain.SE_UI_CHAT00);
        }
        /// <summary>
		/// SE再生・対戦演出終了音
		/// </summary>
		public void SE_UI_COMP_END00()
        {
            // The COMP_ group follows the same pattern: one enum member, one lowercased file,
            // played once.
            PlaySe(SoundSeMain.SE_UI_COMP_END00);
        }
        /// <summary>
        /// SE再生・対戦演出グラフ描画
        /// </summary>
        public void SE_UI_COMP_GRAPH00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_GRAPH00);
        }
        /// <summary>
        /// SE再生・対戦演出グラフ描画
        /// </summary>
        public void SE_UI_COMP_GRAPH01()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_GRAPH01);
        }
        /// <summary>
        /// SE再生・負け
        /// </summary>
        public void SE_UI_COMP_LOSE00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_LOSE00);
        }
        /// <summary>
        /// SE再生・対戦演出ポイント
        /// </summary>
        public void SE_UI_COMP_POINT00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_POINT00);
        }
        /// <summary>
        /// SE再生・対戦演出ポイント
        /// </summary>
        public void SE_UI_COMP_POINT01()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_POINT01);
        }
        /// <summary>
        /// SE再生・対戦演出ポイント
        /// </summary>
        public void SE_UI_COMP_POINT02()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_POINT02);
        }
        /// <summary>
        /// SE再生・対戦演出ポイント
        /// </summary>
        public void SE_UI_COMP_POINT03()
        {
            // For example, SE_UI_COMP_POINT03 becomes "se_ui_comp_point03" through Name() before
            // reaching AcAudioManager.
            PlaySe(SoundSeMain.SE_UI_COMP_POINT03);
        }
        /// <summary>
        /// SE再生・対戦演出ポイント
        /// </summary>
        public void SE_UI_COMP_POINT04()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_POINT04);
        }
        /// <summary>
        /// SE再生・対戦開始音
        /// </summary>
        public void SE_UI_COMP_START00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_START00);
        }
        /// <summary>
        /// SE再生・対戦演出Vigor
        /// </summary>
        public void SE_UI_COMP_VIGOR00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_VIGOR00);
        }
        /// <summary>
        /// SE再生・対戦演出Vigor
        /// </summary>
        public void SE_UI_COMP_VIGOR01()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_VIGOR01);
        }
        /// <summary>
        /// SE再生・対戦演出Vigor
        /// </summary>
        public void SE_UI_COMP_VIGOR02()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_VIGOR02);
        }
        /// <summary>
        /// SE再生・対戦演出Vigor
        /// </summary>
        public void SE_UI_COMP_VIGOR03()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_VIGOR03);
        }
        /// <summary>
        /// SE再生・勝利音
        /// </summary>
        public void SE_UI_COMP_WIN00()
        {
            PlaySe(SoundSeMain.SE_UI_COMP_WIN00);
        }

        /// <summary>
		/// AnimatorのboolBattleStartをONにする
		/// </summary>
		public void boolBattleStartOn()
		{
			// Both the On and Off wrappers route through boolBattleStart(bool), so the null check
			// lives in one place.
			boolBattleStart( true );
		}

		/// <summary>
		/// AnimatorのboolBattleStartをOFFにする
		/// </summary>
		public void boolBattleStartOff()
		{
			boolBattleStart( false );
		}
		
		/// <summary>
		/// AnimatorのboolBattleStartを設定する
		/// </summary>
		public void boolBattleStart( bool flg )
		{
			// This skips the call when HeroManager reports no hero animator. A bool set here stays
			// on the animator until it is set again, unlike a trigger.
			if( Anim() != null )
			{
				// The string must match the parameter name in the hero's Animator controller
				// exactly, because a name mismatch is not caught at compile time.
				Anim().SetBool( "boolBattleStart", flg );
			}
		}

		/// <summary>
		/// AnimatorのboolGachaをONにする
		/// </summary>
        public void boolGachaOn()
        {
            boolGacha(true);
        }

		/// <summary>
		/// AnimatorのboolGachaをOFFにする
		/// </summary>
        public void boolGachaOff()
        {
            boolGacha(false);
        }

		/// <summary>
		/// Sets the "boolGacha" bool on the current hero animator. It is skipped when Anim() is
		/// null, in the same way as boolBattleStart.
		/// </summary>
		public void boolGacha( bool flg )
		{
			if( Anim() != null )
			{
				Anim().SetBool( "boolGacha", flg );
			}
		}
		/// <summary>
		/// AnimatorのboolErrorをONにする
		/// </summary>
		public void boolErrorOn()
		{
			boolError( true );
		}

		/// <summary>
		/// AnimatorのboolErrorをOFFにする
		/// </summary>
		public void boolErrorOff()
		{
			boolError( false );
		}
		
		/// <summary>
		/// AnimatorのboolErrorを設定する
		/// </summary>
		public void boolError( bool flg )
		{
			// Anim() is evaluated once for the check and again for the SetBool call, and both
			// times it fetches the animator from HeroManager.
			if( Anim() != null )
			{
				Anim().SetBool( "boolError", flg );
			}
		}

		/// <summary>
		/// AnimatorのIntTouchvVriationを設定する
		/// </summary>
		public void IntTouchvVriation( int value )
		{
			// Passes value straight to the integer parameter with no range check. Which values
			// lead anywhere depends on the transitions in the hero's Animator controller.
			if( Anim() != null )
			{
                // The parameter string is IntTouchvVriation, spelled exactly as in the method
                // name.
                Anim().SetInteger("IntTouchvVriation", value);
			}
		}

        public void TrgLikeIt()
        {
            if (Anim() != null)
            {
                // A trigger stays set until a transition consumes it. Calling this when no
                // transition listens leaves it pending, and it can fire on a later state.
                Anim().SetTrigger("TrgLikeIt");
            }
        }

		public void GachaIdleTrigger()
		{
			if( Anim() != null )
			{
				// GachaIdleTrigger and GachaAfterTrigger set two separate triggers. Calling one
				// does not reset the other.
				Anim().SetTrigger("GachaIdleTrigger");
			}
		}
		
		public void GachaAfterTrigger()
		{
			if( Anim() != null )
			{
				Anim().SetTrigger("GachaAfterTrigger");
			}
		}

        /// <summary>
        /// These are the hero gacha counterparts of the two card gacha triggers above, and they use
        /// their own parameter names.
        /// </summary>
        public void HeroGachaIdleTrigger()
        {
            if (Anim() != null)
            {
                Anim().SetTrigger("HeroGachaIdleTrigger");
            }
        }

        public void HeroGachaAfterTrigger()
        {
            if (Anim() != null)
            {
                Anim().SetTrigger("HeroGachaAfterTrigger");
            }
        }

        public void TrgSelected()
        {
            if (Anim() != null)
            {
                Anim().SetTrigger("TrgSelected");
            }
        }

        /// <summary>
        /// Like every trigger method here, this is a no-op when HeroManager has no animator to
        /// return.
        /// </summary>
        public void IdleTrigger()
        {
            if (Anim() != null)
            {
                Anim().SetTrigger("IdleTrigger");
            }
        }
		
		public void TrgTouch()
		{
			if( Anim() != null )
			{
				Anim().SetTrigger("TrgTouch");
			}
		}

        public void TigFirstBoot()
        {
            if (Anim() != null)
            {
                // The parameter string is TigFirstBoot, which matches the method name. The
                // Animator parameter must carry that exact spelling.
                Anim().SetTrigger("TigFirstBoot");
            }
        }
    }
}
