/*
 * Fills a lookup table that gives each of 537 message and data types an integer position, from 0
 * for common.BattleRank to 536 for structure.UserMedalInfo. The table is built in a static
 * constructor, so the runtime fills it at most once, before the class is first used, and no caller
 * has to trigger it. The class derives from protobuf-net's TypeModel, the library's abstract
 * serialization model, which works with types and integer keys. Entries are grouped by namespace
 * (common, datagram, message, packet, structure) and run alphabetically within each group, with
 * nested types placed straight after the type that contains them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class CpsSerializer : TypeModel
{
    /// <summary>
    /// The runtime calls this at most once per application domain, on the first access to a static
    /// member or the first construction of an instance. It serializes that call across threads, so
    /// concurrent first users all see the finished table. If any Add below throws, the runtime
    /// wraps the exception in a TypeInitializationException. Every later use of CpsSerializer then
    /// fails the same way, because a static constructor is not run a second time.
    /// </summary>
    static CpsSerializer()
    {
        // The capacity of 537 matches the entry count, since the numbers run from 0 through 536.
        // With that room reserved up front, the Add calls fill the dictionary without it ever
        // resizing. A 538th entry would still be accepted, because the capacity is only a starting
        // size and the dictionary would simply grow. Keys use the default equality for Type, so
        // two entries match only when they are the same type, never merely because their names
        // match.
        knownTypes = new Dictionary<Type, int>(537);
        // The common namespace takes numbers 0 to 28, 29 entries. Dictionary.Add throws
        // ArgumentException when the same Type is added twice, so each type can appear only once.
        // Add does not check values, though. The rule that each number from 0 to 536 is used
        // exactly once, with no gap and in listing order, depends on this listing alone.
        knownTypes.Add(typeof(common.BattleRank), 0);
        knownTypes.Add(typeof(common.BattleRegulation), 1);
        // A nested type gets its own key and number, separate from its outer type, because typeof
        // yields a distinct Type for it. So BattleRegulation is 1, its nested RegulationType is 2,
        // and BattleRegulationList, which follows alphabetically, moves on to 3.
        knownTypes.Add(typeof(common.BattleRegulation.RegulationType), 2);
        knownTypes.Add(typeof(common.BattleRegulationList), 3);
        knownTypes.Add(typeof(common.BattleResult), 4);
        knownTypes.Add(typeof(common.BattleScore), 5);
        knownTypes.Add(typeof(common.BattleType), 6);
        knownTypes.Add(typeof(common.ChatMessage), 7);
        knownTypes.Add(typeof(common.ChatSendType), 8);
        knownTypes.Add(typeof(common.CompeBattleLog), 9);
        knownTypes.Add(typeof(common.CompeBattleLog.WinMember), 10);
        knownTypes.Add(typeof(common.CompeMatchingEventInfo), 11);
        // CompeMatchingEventInfo.EventType is one of seven nested types in this table that share
        // the simple name EventType. Each is nested in a different outer type, so each is a
        // distinct Type and a distinct key.
        knownTypes.Add(typeof(common.CompeMatchingEventInfo.EventType), 12);
        knownTypes.Add(typeof(common.CompeMatchingUserInfo), 13);
        knownTypes.Add(typeof(common.CompeMemberProfile), 14);
        knownTypes.Add(typeof(common.CompeMission), 15);
        knownTypes.Add(typeof(common.CompeMissionState), 16);
        knownTypes.Add(typeof(common.CompePrizeWinner), 17);
        knownTypes.Add(typeof(common.CompetitionBattle), 18);
        knownTypes.Add(typeof(common.CompetitionBattle.Member), 19);
        knownTypes.Add(typeof(common.CompetitionReward), 20);
        knownTypes.Add(typeof(common.CompetitionRoom), 21);
        knownTypes.Add(typeof(common.CompetitionState), 22);
        knownTypes.Add(typeof(common.CompetitionTeam), 23);
        // CompeUserStatus comes after CompetitionTeam because the order here compares letters
        // without regard to case. Read that way, the 't' of "Competition" precedes the 'U' of
        // "CompeUser", so CompetitionTeam takes 23 and CompeUserStatus 24.
        knownTypes.Add(typeof(common.CompeUserStatus), 24);
        knownTypes.Add(typeof(common.MatchingCardInfo), 25);
        knownTypes.Add(typeof(common.MatchingDeckInfo), 26);
        knownTypes.Add(typeof(common.OsType), 27);
        knownTypes.Add(typeof(common.TeamDistributeType), 28);
        // The datagram namespace takes 29 to 31, three entries. datagram.Header (31) and
        // structure.BattleEvent.Header (447) share a simple name but are different types, so both
        // keys sit in the dictionary without conflict.
        knownTypes.Add(typeof(datagram.Data), 29);
        knownTypes.Add(typeof(datagram.GameData), 30);
        knownTypes.Add(typeof(datagram.Header), 31);
        // The message namespace runs from 32 to 431, 400 of the 537 entries. Its first block, 32
        // to 51, holds the DbgReq types, and the DbgRes types follow at 52 to 72. The two lists
        // pair up by name: DbgReqAddCardEnergy is 32 and DbgResAddCardEnergy is 52, 20 apart. The
        // gap is not constant, because nested types such as DbgResFinishBattle.RankResult (60) and
        // DbgResGetHighlight.RoomInfo (63) take slots on one side only.
        knownTypes.Add(typeof(message.DbgReqAddCardEnergy), 32);
        knownTypes.Add(typeof(message.DbgReqAggregateCompetition), 33);
        knownTypes.Add(typeof(message.DbgReqCardLvMax), 34);
        knownTypes.Add(typeof(message.DbgReqCardRankMax), 35);
        knownTypes.Add(typeof(message.DbgReqClearAllUserMedal), 36);
        knownTypes.Add(typeof(message.DbgReqClearTutorial), 37);
        knownTypes.Add(typeof(message.DbgReqCreateRoom), 38);
        knownTypes.Add(typeof(message.DbgReqFinishBattle), 39);
        // DbgReqFinishBattle.Card, at 40, is the only nested type in the DbgReq block. The DbgRes
        // block has two, which is why it holds 21 entries against 20 for the same 19 outer names.
        knownTypes.Add(typeof(message.DbgReqFinishBattle.Card), 40);
        knownTypes.Add(typeof(message.DbgReqGetEventLogs), 41);
        knownTypes.Add(typeof(message.DbgReqGetHighlight), 42);
        knownTypes.Add(typeof(message.DbgReqGetReplayInfoByBattleId), 43);
        knownTypes.Add(typeof(message.DbgReqJoinCompetitionRoom), 44);
        knownTypes.Add(typeof(message.DbgReqPutReplayData), 45);
        knownTypes.Add(typeof(message.DbgReqRankChange), 46);
        knownTypes.Add(typeof(message.DbgReqSetAllUserMedal), 47);
        knownTypes.Add(typeof(message.DbgReqTerminateCompetitionMatching), 48);
        knownTypes.Add(typeof(message.DbgReqTweet), 49);
        knownTypes.Add(typeof(message.DbgReqUnlockAllCard), 50);
        knownTypes.Add(typeof(message.DbgReqUnlockAllHero), 51);
        knownTypes.Add(typeof(message.DbgResAddCardEnergy), 52);
        knownTypes.Add(typeof(message.DbgResAggregateCompetition), 53);
        knownTypes.Add(typeof(message.DbgResCardLvMax), 54);
        knownTypes.Add(typeof(message.DbgResCardRankMax), 55);
        knownTypes.Add(typeof(message.DbgResClearAllUserMedal), 56);
        knownTypes.Add(typeof(message.DbgResClearTutorial), 57);
        knownTypes.Add(typeof(message.DbgResCreateRoom), 58);
        knownTypes.Add(typeof(message.DbgResFinishBattle), 59);
        knownTypes.Add(typeof(message.DbgResFinishBattle.RankResult), 60);
        knownTypes.Add(typeof(message.DbgResGetEventLogs), 61);
        knownTypes.Add(typeof(message.DbgResGetHighlight), 62);
        knownTypes.Add(typeof(message.DbgResGetHighlight.RoomInfo), 63);
        knownTypes.Add(typeof(message.DbgResGetReplayInfoByBattleId), 64);
        knownTypes.Add(typeof(message.DbgResJoinCompetitionRoom), 65);
        knownTypes.Add(typeof(message.DbgResPutReplayData), 66);
        knownTypes.Add(typeof(message.DbgResRankChange), 67);
        knownTypes.Add(typeof(message.DbgResSetAllUserMedal), 68);
        knownTypes.Add(typeof(message.DbgResTerminateCompetitionMatching), 69);
        knownTypes.Add(typeof(message.DbgResTweet), 70);
        knownTypes.Add(typeof(message.DbgResUnlockAllCard), 71);
        knownTypes.Add(typeof(message.DbgResUnlockAllHero), 72);
        // HspItemInfo is a single entry at 73. It sits between the Dbg and Mlt blocks purely
        // because of alphabetical order.
        knownTypes.Add(typeof(message.HspItemInfo), 73);
        // The Mlt types take 74 to 89 and the Ntf types 90 to 92. None of these has a nested type
        // listed, so their numbers simply count up in name order.
        knownTypes.Add(typeof(message.MltAction), 74);
        knownTypes.Add(typeof(message.MltCaptureLand), 75);
        knownTypes.Add(typeof(message.MltChat), 76);
        knownTypes.Add(typeof(message.MltCheckArrivalTime), 77);
        knownTypes.Add(typeof(message.MltCreateSkillObject), 78);
        knownTypes.Add(typeof(message.MltDamage), 79);
        knownTypes.Add(typeof(message.MltDead), 80);
        knownTypes.Add(typeof(message.MltHeartbeat), 81);
        knownTypes.Add(typeof(message.MltPos), 82);
        knownTypes.Add(typeof(message.MltPosSkillRangeObject), 83);
        knownTypes.Add(typeof(message.MltSyncBattleScore), 84);
        knownTypes.Add(typeof(message.MltSyncHero), 85);
        knownTypes.Add(typeof(message.MltSyncHeroBuff), 86);
        knownTypes.Add(typeof(message.MltSyncLand), 87);
        knownTypes.Add(typeof(message.MltSyncPlayer), 88);
        knownTypes.Add(typeof(message.MltSyncSkillObject), 89);
        knownTypes.Add(typeof(message.NtfFindHost), 90);
        knownTypes.Add(typeof(message.NtfReceiveArrivalTime), 91);
        knownTypes.Add(typeof(message.NtfReceived), 92);
        // The Psh types run from 93 to 127. Six of them are followed immediately by their own
        // nested EventType: PshArenaRoom at 96 with its EventType at 97, then PshCompeBattle (99,
        // 100), PshCustomRoom (103, 104), PshDbgCompeServerRestart (105, 106), PshMemberListUpdate
        // (116, 117) and PshRankMatch (119, 120).
        knownTypes.Add(typeof(message.PshAddPlayer), 93);
        knownTypes.Add(typeof(message.PshAllReceivedGameEnd), 94);
        knownTypes.Add(typeof(message.PshAnnounce), 95);
        knownTypes.Add(typeof(message.PshArenaRoom), 96);
        knownTypes.Add(typeof(message.PshArenaRoom.EventType), 97);
        knownTypes.Add(typeof(message.PshChangeHost), 98);
        knownTypes.Add(typeof(message.PshCompeBattle), 99);
        knownTypes.Add(typeof(message.PshCompeBattle.EventType), 100);
        knownTypes.Add(typeof(message.PshCompeBattleLogUpdate), 101);
        knownTypes.Add(typeof(message.PshCompeCommentUpdate), 102);
        knownTypes.Add(typeof(message.PshCustomRoom), 103);
        knownTypes.Add(typeof(message.PshCustomRoom.EventType), 104);
        knownTypes.Add(typeof(message.PshDbgCompeServerRestart), 105);
        knownTypes.Add(typeof(message.PshDbgCompeServerRestart.EventType), 106);
        knownTypes.Add(typeof(message.PshFindHost), 107);
        knownTypes.Add(typeof(message.PshGameCountdown), 108);
        knownTypes.Add(typeof(message.PshGameEnd), 109);
        knownTypes.Add(typeof(message.PshGameLost), 110);
        knownTypes.Add(typeof(message.PshGameReady), 111);
        knownTypes.Add(typeof(message.PshGameStart), 112);
        knownTypes.Add(typeof(message.PshGameTeamAppearance), 113);
        knownTypes.Add(typeof(message.PshHostTimeOut), 114);
        knownTypes.Add(typeof(message.PshLobbyRoom), 115);
        knownTypes.Add(typeof(message.PshMemberListUpdate), 116);
        knownTypes.Add(typeof(message.PshMemberListUpdate.EventType), 117);
        knownTypes.Add(typeof(message.PshPlayerTimeOut), 118);
        knownTypes.Add(typeof(message.PshRankMatch), 119);
        knownTypes.Add(typeof(message.PshRankMatch.EventType), 120);
        knownTypes.Add(typeof(message.PshRemovePlayer), 121);
        knownTypes.Add(typeof(message.PshRequestSyncGame), 122);
        knownTypes.Add(typeof(message.PshRequestSyncHero), 123);
        knownTypes.Add(typeof(message.PshSendChat), 124);
        knownTypes.Add(typeof(message.PshSyncGame), 125);
        knownTypes.Add(typeof(message.PshSyncLastKill), 126);
        knownTypes.Add(typeof(message.PshTimeOut), 127);
        // The Req types run from 128 to 278, and the Res block that follows mirrors their names.
        // ReqAltPlayer is 128 and ResAltPlayer is 279, 151 apart, while ReqUser is 278 and ResUser
        // is 431, 153 apart. The gap grows by two because the Req block lists six nested types (at
        // 130, 158, 159, 237, 254 and 262) and the Res block lists eight. Both blocks hold 145
        // outer types.
        knownTypes.Add(typeof(message.ReqAltPlayer), 128);
        knownTypes.Add(typeof(message.ReqAuth), 129);
        knownTypes.Add(typeof(message.ReqAuth.ProtocolVersion), 130);
        knownTypes.Add(typeof(message.ReqBadReputationTweetUser), 131);
        knownTypes.Add(typeof(message.ReqBuyPrimeByBitMoney), 132);
        knownTypes.Add(typeof(message.ReqCancelJoinGuild), 133);
        knownTypes.Add(typeof(message.ReqChangeCustomUserState), 134);
        knownTypes.Add(typeof(message.ReqChangeFavoriteFollow), 135);
        knownTypes.Add(typeof(message.ReqChangeHostComplete), 136);
        knownTypes.Add(typeof(message.ReqChangeRandomMission), 137);
        knownTypes.Add(typeof(message.ReqChargeItem), 138);
        knownTypes.Add(typeof(message.ReqCheckCompetitionPassword), 139);
        knownTypes.Add(typeof(message.ReqCheckLimitedPurchase), 140);
        knownTypes.Add(typeof(message.ReqCheckPrime), 141);
        knownTypes.Add(typeof(message.ReqCheckRoomAlive), 142);
        knownTypes.Add(typeof(message.ReqCloseGuild), 143);
        knownTypes.Add(typeof(message.ReqCreateArenaRoom), 144);
        knownTypes.Add(typeof(message.ReqCreateCompetition), 145);
        knownTypes.Add(typeof(message.ReqCreateCustomRoom), 146);
        knownTypes.Add(typeof(message.ReqCreateCustomRoomAsAudience), 147);
        knownTypes.Add(typeof(message.ReqCreateGuild), 148);
        knownTypes.Add(typeof(message.ReqCreateUser), 149);
        knownTypes.Add(typeof(message.ReqDeleteArenaRoom), 150);
        knownTypes.Add(typeof(message.ReqDeleteCustomRoom), 151);
        knownTypes.Add(typeof(message.ReqDissolveCompetition), 152);
        knownTypes.Add(typeof(message.ReqEditCompetitionComment), 153);
        knownTypes.Add(typeof(message.ReqEditGuild), 154);
        knownTypes.Add(typeof(message.ReqEntryCompeBattle), 155);
        knownTypes.Add(typeof(message.ReqFinishArenaRoom), 156);
        knownTypes.Add(typeof(message.ReqFinishBattle), 157);
        knownTypes.Add(typeof(message.ReqFinishBattle.Card), 158);
        knownTypes.Add(typeof(message.ReqFinishBattle.Member), 159);
        knownTypes.Add(typeof(message.ReqFinishCustomRoom), 160);
        knownTypes.Add(typeof(message.ReqFinishHeroChallenge), 161);
        knownTypes.Add(typeof(message.ReqFinishLiveBroadcasting), 162);
        knownTypes.Add(typeof(message.ReqFinishSingleBattle), 163);
        knownTypes.Add(typeof(message.ReqFinishTutorialBattle), 164);
        knownTypes.Add(typeof(message.ReqFollow), 165);
        knownTypes.Add(typeof(message.ReqForceLeaveGuild), 166);
        // ReqForceLeaveGuild (166) and ReqForceLeavGuild (167) are two different types whose names
        // differ by one letter, so each has its own key and number. They sort in this order
        // because, ignoring case, 'e' comes before 'G'. The same spelling pair appears for
        // ReqLeaveGuild and ReqLeavGuild, and again in the Res block.
        knownTypes.Add(typeof(message.ReqForceLeavGuild), 167);
        knownTypes.Add(typeof(message.ReqFriendInvite), 168);
        knownTypes.Add(typeof(message.ReqGameRule), 169);
        knownTypes.Add(typeof(message.ReqGetBattleRanking), 170);
        knownTypes.Add(typeof(message.ReqGetBattleRankingList), 171);
        knownTypes.Add(typeof(message.ReqGetBattleScore), 172);
        knownTypes.Add(typeof(message.ReqGetBattleScoreTotal), 173);
        knownTypes.Add(typeof(message.ReqGetCardGachaList), 174);
        knownTypes.Add(typeof(message.ReqGetCardList), 175);
        knownTypes.Add(typeof(message.ReqGetCompetitionInfo), 176);
        knownTypes.Add(typeof(message.ReqGetCompetitionList), 177);
        knownTypes.Add(typeof(message.ReqGetCompetitionResult), 178);
        knownTypes.Add(typeof(message.ReqGetDeckList), 179);
        knownTypes.Add(typeof(message.ReqGetFollowerIdList), 180);
        knownTypes.Add(typeof(message.ReqGetFollowerList), 181);
        knownTypes.Add(typeof(message.ReqGetFollowList), 182);
        knownTypes.Add(typeof(message.ReqGetFriendBattleRankingList), 183);
        knownTypes.Add(typeof(message.ReqGetFriendDeck), 184);
        knownTypes.Add(typeof(message.ReqGetGuildInfo), 185);
        knownTypes.Add(typeof(message.ReqGetGuildJoinRequest), 186);
        knownTypes.Add(typeof(message.ReqGetGuildList), 187);
        knownTypes.Add(typeof(message.ReqGetGuildTweet), 188);
        knownTypes.Add(typeof(message.ReqGetHeroGachaList), 189);
        knownTypes.Add(typeof(message.ReqGetHeroList), 190);
        knownTypes.Add(typeof(message.ReqGetHeroMedal), 191);
        knownTypes.Add(typeof(message.ReqGetHighlight), 192);
        knownTypes.Add(typeof(message.ReqGetIcon), 193);
        knownTypes.Add(typeof(message.ReqGetJoinCompetition), 194);
        knownTypes.Add(typeof(message.ReqGetMissionList), 195);
        knownTypes.Add(typeof(message.ReqGetPhrase), 196);
        knownTypes.Add(typeof(message.ReqGetPhraseList), 197);
        knownTypes.Add(typeof(message.ReqGetRecommendGuild), 198);
        knownTypes.Add(typeof(message.ReqGetRecommendUser), 199);
        knownTypes.Add(typeof(message.ReqGetReplay), 200);
        knownTypes.Add(typeof(message.ReqGetReplayData), 201);
        knownTypes.Add(typeof(message.ReqGetRewardBox), 202);
        knownTypes.Add(typeof(message.ReqGetSingleBoardList), 203);
        knownTypes.Add(typeof(message.ReqGetTicket), 204);
        knownTypes.Add(typeof(message.ReqGetTimeReward), 205);
        knownTypes.Add(typeof(message.ReqGetTutorial), 206);
        knownTypes.Add(typeof(message.ReqGetTweet), 207);
        knownTypes.Add(typeof(message.ReqGetUserMedal), 208);
        knownTypes.Add(typeof(message.ReqGuildJoinRequestApprove), 209);
        knownTypes.Add(typeof(message.ReqGuildJoinRequestCancel), 210);
        knownTypes.Add(typeof(message.ReqGuildMasterMigration), 211);
        knownTypes.Add(typeof(message.ReqGuildTweet), 212);
        knownTypes.Add(typeof(message.ReqHeartbeat), 213);
        knownTypes.Add(typeof(message.ReqInviteArenaRoom), 214);
        knownTypes.Add(typeof(message.ReqInviteArenaRoomGuild), 215);
        knownTypes.Add(typeof(message.ReqInviteCustomRoom), 216);
        knownTypes.Add(typeof(message.ReqInviteCustomRoomGuild), 217);
        knownTypes.Add(typeof(message.ReqJoinArenaRoom), 218);
        knownTypes.Add(typeof(message.ReqJoinCancelCompetition), 219);
        knownTypes.Add(typeof(message.ReqJoinCompetition), 220);
        knownTypes.Add(typeof(message.ReqJoinCustomRoom), 221);
        knownTypes.Add(typeof(message.ReqJoinCustomRoomAsAudience), 222);
        knownTypes.Add(typeof(message.ReqJoinGame), 223);
        knownTypes.Add(typeof(message.ReqJoinGameAudience), 224);
        knownTypes.Add(typeof(message.ReqJoinGuild), 225);
        knownTypes.Add(typeof(message.ReqJoinRankMatching), 226);
        // ReqLeavCompetitionRoom (227) and ReqLeaveCompetitionRoom (230) are likewise separate
        // types, three numbers apart. ReqLeaveArenaRoom (228) and ReqLeaveCompeBattle (229) fall
        // between them because "Leave..." sorts after "LeavC...".
        knownTypes.Add(typeof(message.ReqLeavCompetitionRoom), 227);
        knownTypes.Add(typeof(message.ReqLeaveArenaRoom), 228);
        knownTypes.Add(typeof(message.ReqLeaveCompeBattle), 229);
        knownTypes.Add(typeof(message.ReqLeaveCompetitionRoom), 230);
        knownTypes.Add(typeof(message.ReqLeaveCustomRoom), 231);
        knownTypes.Add(typeof(message.ReqLeaveCustomRoomAsAudience), 232);
        knownTypes.Add(typeof(message.ReqLeaveGuild), 233);
        knownTypes.Add(typeof(message.ReqLeaveRankMatching), 234);
        knownTypes.Add(typeof(message.ReqLeavGuild), 235);
        knownTypes.Add(typeof(message.ReqLogin), 236);
        knownTypes.Add(typeof(message.ReqLogin.DeviceInfo), 237);
        knownTypes.Add(typeof(message.ReqLoginGame), 238);
        knownTypes.Add(typeof(message.ReqLogoutGame), 239);
        // ReqNotUsedApi1231 is registered and numbered like any other type, and its Res
        // counterpart takes 395.
        knownTypes.Add(typeof(message.ReqNotUsedApi1231), 240);
        knownTypes.Add(typeof(message.ReqOpenRewardBox), 241);
        knownTypes.Add(typeof(message.ReqOpenTimeReward), 242);
        knownTypes.Add(typeof(message.ReqPlayCardGacha), 243);
        knownTypes.Add(typeof(message.ReqPlayerReturn), 244);
        knownTypes.Add(typeof(message.ReqPlayHeroGacha), 245);
        knownTypes.Add(typeof(message.ReqReceivedGameEnd), 246);
        knownTypes.Add(typeof(message.ReqRegistHonor), 247);
        knownTypes.Add(typeof(message.ReqReinforceCard), 248);
        knownTypes.Add(typeof(message.ReqRemoveFollow), 249);
        knownTypes.Add(typeof(message.ReqReserveLoginReward), 250);
        knownTypes.Add(typeof(message.ReqRestoreSubscription), 251);
        knownTypes.Add(typeof(message.ReqSearchCompetition), 252);
        knownTypes.Add(typeof(message.ReqSearchGuild), 253);
        knownTypes.Add(typeof(message.ReqSearchGuild.SearchBy), 254);
        knownTypes.Add(typeof(message.ReqSearchUser), 255);
        knownTypes.Add(typeof(message.ReqSendChat), 256);
        knownTypes.Add(typeof(message.ReqSendErrorReport), 257);
        knownTypes.Add(typeof(message.ReqSendPacketArrivalTimeReport), 258);
        knownTypes.Add(typeof(message.ReqSetDeckList), 259);
        knownTypes.Add(typeof(message.ReqSetGuildUserMessage), 260);
        knownTypes.Add(typeof(message.ReqSetHeroList), 261);
        knownTypes.Add(typeof(message.ReqSetHeroList.Variation), 262);
        knownTypes.Add(typeof(message.ReqSetHeroMedal), 263);
        knownTypes.Add(typeof(message.ReqSetMainGuild), 264);
        knownTypes.Add(typeof(message.ReqSetReviewFlg), 265);
        knownTypes.Add(typeof(message.ReqSetTutorial), 266);
        knownTypes.Add(typeof(message.ReqStartBattle), 267);
        knownTypes.Add(typeof(message.ReqStartLiveBroadcasting), 268);
        knownTypes.Add(typeof(message.ReqStartSingleBattle), 269);
        knownTypes.Add(typeof(message.ReqStartTimeReward), 270);
        // ReqSubScriptionRestore (271) and ReqRestoreSubscription (251) are distinct types.
        // Alphabetical order places them 20 numbers apart.
        knownTypes.Add(typeof(message.ReqSubScriptionRestore), 271);
        knownTypes.Add(typeof(message.ReqTakeMissionReward), 272);
        knownTypes.Add(typeof(message.ReqTerminateRankMatching), 273);
        knownTypes.Add(typeof(message.ReqTransferAccount), 274);
        knownTypes.Add(typeof(message.ReqTransferCodeIssue), 275);
        knownTypes.Add(typeof(message.ReqTweet), 276);
        knownTypes.Add(typeof(message.ReqUpdateProfile), 277);
        knownTypes.Add(typeof(message.ReqUser), 278);
        // The Res block runs from 279 to 431, the last of the message namespace. Its numbers sit
        // 151 to 153 above the matching Req names, depending on how many nested types come before
        // them on each side.
        knownTypes.Add(typeof(message.ResAltPlayer), 279);
        knownTypes.Add(typeof(message.ResAuth), 280);
        knownTypes.Add(typeof(message.ResBadReputationTweetUser), 281);
        knownTypes.Add(typeof(message.ResBuyPrimeByBitMoney), 282);
        knownTypes.Add(typeof(message.ResCancelJoinGuild), 283);
        knownTypes.Add(typeof(message.ResChangeCustomUserState), 284);
        knownTypes.Add(typeof(message.ResChangeFavoriteFollow), 285);
        knownTypes.Add(typeof(message.ResChangeHostComplete), 286);
        knownTypes.Add(typeof(message.ResChangeRandomMission), 287);
        knownTypes.Add(typeof(message.ResChargeItem), 288);
        knownTypes.Add(typeof(message.ResCheckCompetitionPassword), 289);
        knownTypes.Add(typeof(message.ResCheckLimitedPurchase), 290);
        knownTypes.Add(typeof(message.ResCheckPrime), 291);
        knownTypes.Add(typeof(message.ResCheckRoomAlive), 292);
        // ResCheckRoomAlive.RoomAliveStatus takes 293, straight after its outer type at 292. This
        // is the first nested type in the Res block, so from here the Req-to-Res gap grows from
        // 151 to 152, as with ResCloseGuild at 294 against ReqCloseGuild at 143.
        knownTypes.Add(typeof(message.ResCheckRoomAlive.RoomAliveStatus), 293);
        knownTypes.Add(typeof(message.ResCloseGuild), 294);
        knownTypes.Add(typeof(message.ResCreateArenaRoom), 295);
        knownTypes.Add(typeof(message.ResCreateCompetition), 296);
        knownTypes.Add(typeof(message.ResCreateCustomRoom), 297);
        knownTypes.Add(typeof(message.ResCreateCustomRoomAsAudience), 298);
        knownTypes.Add(typeof(message.ResCreateGuild), 299);
        knownTypes.Add(typeof(message.ResCreateUser), 300);
        knownTypes.Add(typeof(message.ResDeleteArenaRoom), 301);
        knownTypes.Add(typeof(message.ResDeleteCustomRoom), 302);
        knownTypes.Add(typeof(message.ResDissolveCompetition), 303);
        knownTypes.Add(typeof(message.ResEditCompetitionComment), 304);
        knownTypes.Add(typeof(message.ResEditGuild), 305);
        knownTypes.Add(typeof(message.ResEntryCompeBattle), 306);
        knownTypes.Add(typeof(message.ResFinishArenaRoom), 307);
        knownTypes.Add(typeof(message.ResFinishBattle), 308);
        knownTypes.Add(typeof(message.ResFinishBattle.RankResult), 309);
        knownTypes.Add(typeof(message.ResFinishCustomRoom), 310);
        knownTypes.Add(typeof(message.ResFinishHeroChallenge), 311);
        knownTypes.Add(typeof(message.ResFinishLiveBroadcasting), 312);
        knownTypes.Add(typeof(message.ResFinishSingleBattle), 313);
        knownTypes.Add(typeof(message.ResFinishTutorialBattle), 314);
        knownTypes.Add(typeof(message.ResFollow), 315);
        knownTypes.Add(typeof(message.ResForceLeaveGuild), 316);
        knownTypes.Add(typeof(message.ResForceLeavGuild), 317);
        knownTypes.Add(typeof(message.ResFriendInvite), 318);
        knownTypes.Add(typeof(message.ResGameRule), 319);
        knownTypes.Add(typeof(message.ResGetBattleRanking), 320);
        knownTypes.Add(typeof(message.ResGetBattleRankingList), 321);
        knownTypes.Add(typeof(message.ResGetBattleScore), 322);
        knownTypes.Add(typeof(message.ResGetBattleScoreTotal), 323);
        knownTypes.Add(typeof(message.ResGetCardGachaList), 324);
        knownTypes.Add(typeof(message.ResGetCardList), 325);
        knownTypes.Add(typeof(message.ResGetCompetitionInfo), 326);
        knownTypes.Add(typeof(message.ResGetCompetitionList), 327);
        knownTypes.Add(typeof(message.ResGetCompetitionResult), 328);
        knownTypes.Add(typeof(message.ResGetDeckList), 329);
        knownTypes.Add(typeof(message.ResGetFollowerIdList), 330);
        knownTypes.Add(typeof(message.ResGetFollowerList), 331);
        knownTypes.Add(typeof(message.ResGetFollowList), 332);
        knownTypes.Add(typeof(message.ResGetFriendBattleRankingList), 333);
        knownTypes.Add(typeof(message.ResGetFriendDeck), 334);
        knownTypes.Add(typeof(message.ResGetGuildInfo), 335);
        knownTypes.Add(typeof(message.ResGetGuildJoinRequest), 336);
        knownTypes.Add(typeof(message.ResGetGuildList), 337);
        knownTypes.Add(typeof(message.ResGetGuildTweet), 338);
        knownTypes.Add(typeof(message.ResGetHeroGachaList), 339);
        knownTypes.Add(typeof(message.ResGetHeroList), 340);
        knownTypes.Add(typeof(message.ResGetHeroMedal), 341);
        knownTypes.Add(typeof(message.ResGetHighlight), 342);
        // ResGetHighlight (342) has four nested types, InfomationJson, LoginPopupInfo,
        // PenaltyState and RewardLoginSerial, which take 343 to 346 in alphabetical order. Names
        // are used exactly as the types spell them.
        knownTypes.Add(typeof(message.ResGetHighlight.InfomationJson), 343);
        knownTypes.Add(typeof(message.ResGetHighlight.LoginPopupInfo), 344);
        knownTypes.Add(typeof(message.ResGetHighlight.PenaltyState), 345);
        knownTypes.Add(typeof(message.ResGetHighlight.RewardLoginSerial), 346);
        knownTypes.Add(typeof(message.ResGetIcon), 347);
        knownTypes.Add(typeof(message.ResGetJoinCompetition), 348);
        knownTypes.Add(typeof(message.ResGetMissionList), 349);
        knownTypes.Add(typeof(message.ResGetPhrase), 350);
        knownTypes.Add(typeof(message.ResGetPhraseList), 351);
        knownTypes.Add(typeof(message.ResGetRecommendGuild), 352);
        knownTypes.Add(typeof(message.ResGetRecommendUser), 353);
        knownTypes.Add(typeof(message.ResGetRecommendUser.RecommendUser), 354);
        knownTypes.Add(typeof(message.ResGetReplay), 355);
        knownTypes.Add(typeof(message.ResGetReplayData), 356);
        knownTypes.Add(typeof(message.ResGetRewardBox), 357);
        knownTypes.Add(typeof(message.ResGetSingleBoardList), 358);
        knownTypes.Add(typeof(message.ResGetTicket), 359);
        knownTypes.Add(typeof(message.ResGetTimeReward), 360);
        knownTypes.Add(typeof(message.ResGetTutorial), 361);
        knownTypes.Add(typeof(message.ResGetTweet), 362);
        knownTypes.Add(typeof(message.ResGetUserMedal), 363);
        knownTypes.Add(typeof(message.ResGuildJoinRequestApprove), 364);
        knownTypes.Add(typeof(message.ResGuildJoinRequestCancel), 365);
        knownTypes.Add(typeof(message.ResGuildMasterMigration), 366);
        knownTypes.Add(typeof(message.ResGuildTweet), 367);
        knownTypes.Add(typeof(message.ResHeartbeat), 368);
        knownTypes.Add(typeof(message.ResInviteArenaRoom), 369);
        knownTypes.Add(typeof(message.ResInviteArenaRoomGuild), 370);
        knownTypes.Add(typeof(message.ResInviteCustomRoom), 371);
        knownTypes.Add(typeof(message.ResInviteCustomRoomGuild), 372);
        knownTypes.Add(typeof(message.ResJoinArenaRoom), 373);
        knownTypes.Add(typeof(message.ResJoinCancelCompetition), 374);
        knownTypes.Add(typeof(message.ResJoinCompetition), 375);
        knownTypes.Add(typeof(message.ResJoinCustomRoom), 376);
        knownTypes.Add(typeof(message.ResJoinCustomRoomAsAudience), 377);
        knownTypes.Add(typeof(message.ResJoinGame), 378);
        // ResJoinGame.ResultType (379) is the last nested type in the Res block. After it, each
        // Res number stays 153 above its Req counterpart, for example ResLogin at 392 against
        // ReqLogin at 239.
        knownTypes.Add(typeof(message.ResJoinGame.ResultType), 379);
        knownTypes.Add(typeof(message.ResJoinGameAudience), 380);
        knownTypes.Add(typeof(message.ResJoinGuild), 381);
        knownTypes.Add(typeof(message.ResJoinRankMatching), 382);
        knownTypes.Add(typeof(message.ResLeavCompetitionRoom), 383);
        knownTypes.Add(typeof(message.ResLeaveArenaRoom), 384);
        knownTypes.Add(typeof(message.ResLeaveCompeBattle), 385);
        knownTypes.Add(typeof(message.ResLeaveCompetitionRoom), 386);
        knownTypes.Add(typeof(message.ResLeaveCustomRoom), 387);
        knownTypes.Add(typeof(message.ResLeaveCustomRoomAsAudience), 388);
        knownTypes.Add(typeof(message.ResLeaveGuild), 389);
        knownTypes.Add(typeof(message.ResLeaveRankMatching), 390);
        knownTypes.Add(typeof(message.ResLeavGuild), 391);
        knownTypes.Add(typeof(message.ResLogin), 392);
        knownTypes.Add(typeof(message.ResLoginGame), 393);
        knownTypes.Add(typeof(message.ResLogoutGame), 394);
        knownTypes.Add(typeof(message.ResNotUsedApi1231), 395);
        knownTypes.Add(typeof(message.ResOpenRewardBox), 396);
        knownTypes.Add(typeof(message.ResOpenTimeReward), 397);
        knownTypes.Add(typeof(message.ResPlayCardGacha), 398);
        knownTypes.Add(typeof(message.ResPlayerReturn), 399);
        knownTypes.Add(typeof(message.ResPlayHeroGacha), 400);
        knownTypes.Add(typeof(message.ResReceivedGameEnd), 401);
        knownTypes.Add(typeof(message.ResRegistHonor), 402);
        knownTypes.Add(typeof(message.ResReinforceCard), 403);
        knownTypes.Add(typeof(message.ResRemoveFollow), 404);
        knownTypes.Add(typeof(message.ResReserveLoginReward), 405);
        knownTypes.Add(typeof(message.ResRestoreSubscription), 406);
        knownTypes.Add(typeof(message.ResSearchCompetition), 407);
        knownTypes.Add(typeof(message.ResSearchGuild), 408);
        knownTypes.Add(typeof(message.ResSearchUser), 409);
        knownTypes.Add(typeof(message.ResSendChat), 410);
        knownTypes.Add(typeof(message.ResSendErrorReport), 411);
        knownTypes.Add(typeof(message.ResSendPacketArrivalTimeReport), 412);
        knownTypes.Add(typeof(message.ResSetDeckList), 413);
        knownTypes.Add(typeof(message.ResSetGuildUserMessage), 414);
        knownTypes.Add(typeof(message.ResSetHeroList), 415);
        knownTypes.Add(typeof(message.ResSetHeroMedal), 416);
        knownTypes.Add(typeof(message.ResSetMainGuild), 417);
        knownTypes.Add(typeof(message.ResSetReviewFlg), 418);
        knownTypes.Add(typeof(message.ResSetTutorial), 419);
        knownTypes.Add(typeof(message.ResStartBattle), 420);
        knownTypes.Add(typeof(message.ResStartLiveBroadcasting), 421);
        knownTypes.Add(typeof(message.ResStartSingleBattle), 422);
        knownTypes.Add(typeof(message.ResStartTimeReward), 423);
        knownTypes.Add(typeof(message.ResSubScriptionRestore), 424);
        knownTypes.Add(typeof(message.ResTakeMissionReward), 425);
        knownTypes.Add(typeof(message.ResTerminateRankMatching), 426);
        knownTypes.Add(typeof(message.ResTransferAccount), 427);
        knownTypes.Add(typeof(message.ResTransferCodeIssue), 428);
        knownTypes.Add(typeof(message.ResTweet), 429);
        knownTypes.Add(typeof(message.ResUpdateProfile), 430);
        knownTypes.Add(typeof(message.ResUser), 431);
        // The packet namespace takes 432 to 435, four entries, between the end of message and the
        // start of structure.
        knownTypes.Add(typeof(packet.GamePacket), 432);
        knownTypes.Add(typeof(packet.Result), 433);
        knownTypes.Add(typeof(packet.Rpc), 434);
        knownTypes.Add(typeof(packet.Session), 435);
        // The structure namespace runs from 436 to 536, 101 entries and the last group. Adding up
        // the groups, 29 + 3 + 400 + 4 + 101 gives the 537 entries reserved at the top.
        knownTypes.Add(typeof(structure.ArenaType), 436);
        knownTypes.Add(typeof(structure.AssetBundleCRCCache), 437);
        knownTypes.Add(typeof(structure.AssetBundleCRCCacheStorage), 438);
        knownTypes.Add(typeof(structure.AssetBundleMetadata), 439);
        knownTypes.Add(typeof(structure.AssetBundleMetadataStorage), 440);
        knownTypes.Add(typeof(structure.AttributeType), 441);
        knownTypes.Add(typeof(structure.BattleAttackParam), 442);
        knownTypes.Add(typeof(structure.BattleBuffParam), 443);
        knownTypes.Add(typeof(structure.BattleBuffParam.AreaType), 444);
        knownTypes.Add(typeof(structure.BattleDeckInfo), 445);
        knownTypes.Add(typeof(structure.BattleEvent), 446);
        // BattleEvent (446) is followed by its nested Header (447) and Type (448), with Header
        // first in alphabetical order. That Header is a different type from datagram.Header at 31.
        knownTypes.Add(typeof(structure.BattleEvent.Header), 447);
        knownTypes.Add(typeof(structure.BattleEvent.Type), 448);
        knownTypes.Add(typeof(structure.BattleHeroInfo), 449);
        knownTypes.Add(typeof(structure.BattlePlayerStatus), 450);
        // structure.BattleRank (451) and common.BattleRank (0) have the same simple name in
        // different namespaces. typeof yields two different Types, so both keys are accepted and
        // each keeps its own number.
        knownTypes.Add(typeof(structure.BattleRank), 451);
        knownTypes.Add(typeof(structure.BattleReplayData), 452);
        knownTypes.Add(typeof(structure.BattleReplayDataList), 453);
        knownTypes.Add(typeof(structure.BattleReplayHeader), 454);
        knownTypes.Add(typeof(structure.BattleReplayHeader.PublishStatus), 455);
        knownTypes.Add(typeof(structure.BattleReplayInfo), 456);
        knownTypes.Add(typeof(structure.BattleReplayPlayer), 457);
        knownTypes.Add(typeof(structure.BattleRoomAudience), 458);
        knownTypes.Add(typeof(structure.BattleRoomPlayer), 459);
        knownTypes.Add(typeof(structure.BattleRoomStatus), 460);
        knownTypes.Add(typeof(structure.BattleRoomStatus.RoomStatus), 461);
        knownTypes.Add(typeof(structure.BattleScoreSystem), 462);
        knownTypes.Add(typeof(structure.BattleScoreTotal), 463);
        knownTypes.Add(typeof(structure.BattleSkillParam), 464);
        knownTypes.Add(typeof(structure.BattleSkillParam.Type), 465);
        knownTypes.Add(typeof(structure.BattleSkillParamParameter), 466);
        knownTypes.Add(typeof(structure.CardGacha), 467);
        knownTypes.Add(typeof(structure.CardInfo), 468);
        knownTypes.Add(typeof(structure.DeckInfo), 469);
        knownTypes.Add(typeof(structure.ErrorReport), 470);
        knownTypes.Add(typeof(structure.EventLog), 471);
        knownTypes.Add(typeof(structure.EventLog.Type), 472);
        knownTypes.Add(typeof(structure.FriendDeckInfo), 473);
        knownTypes.Add(typeof(structure.FriendInformation), 474);
        knownTypes.Add(typeof(structure.FriendInformation.Type), 475);
        knownTypes.Add(typeof(structure.GameRule), 476);
        knownTypes.Add(typeof(structure.Guild), 477);
        knownTypes.Add(typeof(structure.Guild.JoinStatus), 478);
        knownTypes.Add(typeof(structure.Guild.JoinType), 479);
        knownTypes.Add(typeof(structure.GuildTweetInfo), 480);
        knownTypes.Add(typeof(structure.GuildTweetInfo.GuildTweetReply), 481);
        knownTypes.Add(typeof(structure.GuildUserMessage), 482);
        knownTypes.Add(typeof(structure.HeaderPlayerState), 483);
        knownTypes.Add(typeof(structure.HeroGacha), 484);
        knownTypes.Add(typeof(structure.HeroInfo), 485);
        knownTypes.Add(typeof(structure.HeroMedalInfo), 486);
        knownTypes.Add(typeof(structure.HeroMedalInfo.Color), 487);
        knownTypes.Add(typeof(structure.LandInfo), 488);
        knownTypes.Add(typeof(structure.LimitedPurchase), 489);
        knownTypes.Add(typeof(structure.LobbyRoomEventType), 490);
        knownTypes.Add(typeof(structure.Mission), 491);
        knownTypes.Add(typeof(structure.Mission.State), 492);
        knownTypes.Add(typeof(structure.Mission.TabType), 493);
        knownTypes.Add(typeof(structure.Mission.Type), 494);
        // P2P (495) comes before PacketArrivalTimeReport (496) because the digit '2' sorts ahead
        // of any letter.
        knownTypes.Add(typeof(structure.P2P), 495);
        knownTypes.Add(typeof(structure.PacketArrivalTimeReport), 496);
        knownTypes.Add(typeof(structure.Player), 497);
        // PlayMode (498) follows Player (497) because, compared without regard to case, the 'e' of
        // "Player" comes before the 'M' of "PlayMode".
        knownTypes.Add(typeof(structure.PlayMode), 498);
        knownTypes.Add(typeof(structure.Position), 499);
        knownTypes.Add(typeof(structure.Profile), 500);
        knownTypes.Add(typeof(structure.RankingInfo), 501);
        knownTypes.Add(typeof(structure.RewardBox), 502);
        knownTypes.Add(typeof(structure.RewardLogin), 503);
        knownTypes.Add(typeof(structure.RewardLoginStraight), 504);
        knownTypes.Add(typeof(structure.RewardOverwrite), 505);
        knownTypes.Add(typeof(structure.Room), 506);
        knownTypes.Add(typeof(structure.RoomChangeType), 507);
        knownTypes.Add(typeof(structure.RoomInfo), 508);
        knownTypes.Add(typeof(structure.Rotation), 509);
        knownTypes.Add(typeof(structure.Server), 510);
        knownTypes.Add(typeof(structure.Server.Environment), 511);
        knownTypes.Add(typeof(structure.SingleBoard), 512);
        knownTypes.Add(typeof(structure.SingleChallenge), 513);
        knownTypes.Add(typeof(structure.SingleChallenge.State), 514);
        knownTypes.Add(typeof(structure.Stick), 515);
        knownTypes.Add(typeof(structure.SyncGame), 516);
        // SyncGame.BattleResult (517) is nested in SyncGame and is a different type from
        // common.BattleResult (4). The two therefore take two keys and two numbers.
        knownTypes.Add(typeof(structure.SyncGame.BattleResult), 517);
        knownTypes.Add(typeof(structure.SyncHeroBuffInfo), 518);
        knownTypes.Add(typeof(structure.SyncHeroInfo), 519);
        knownTypes.Add(typeof(structure.SyncSkillObjInfo), 520);
        knownTypes.Add(typeof(structure.Target), 521);
        knownTypes.Add(typeof(structure.TeslaCoilFieldInfo), 522);
        knownTypes.Add(typeof(structure.TeslaCoilInfo), 523);
        knownTypes.Add(typeof(structure.TeslaCoilSkillStatus), 524);
        knownTypes.Add(typeof(structure.TicketInfo), 525);
        knownTypes.Add(typeof(structure.TimeReward), 526);
        // TimeReward (526) has three nested types, ObtainBy, State and Type, at 527 to 529.
        // Mission (491 to 494) has the same layout, with State, TabType and Type.
        knownTypes.Add(typeof(structure.TimeReward.ObtainBy), 527);
        knownTypes.Add(typeof(structure.TimeReward.State), 528);
        knownTypes.Add(typeof(structure.TimeReward.Type), 529);
        knownTypes.Add(typeof(structure.TutorialId), 530);
        knownTypes.Add(typeof(structure.TweetInfo), 531);
        knownTypes.Add(typeof(structure.TweetInfo.Reply), 532);
        knownTypes.Add(typeof(structure.User), 533);
        knownTypes.Add(typeof(structure.UserFollow), 534);
        knownTypes.Add(typeof(structure.UserFollowProfile), 535);
        // This is the last entry, numbered 536. Counting from 0, it brings the total to 537,
        // exactly the capacity given when the dictionary was created, so the table is now
        // complete. A type appended after it would take 537, and the dictionary would resize to
        // hold it.
        knownTypes.Add(typeof(structure.UserMedalInfo), 536);
    }
}
