/*
 * Defines a protobuf-net message that acts as an envelope: one int field under tag 1 plus a long
 * run of optional sub-message fields, each under its own tag between 10101 and 90302. Every
 * property is a plain get/set over a private backing field, so the class holds no logic of its
 * own. protobuf-net reads the ProtoContract and ProtoMember attributes to write any field that is
 * not at its default, and to fill fields back in when reading. Nothing here ties protocolId to the
 * payload that is set or stops several payloads from being set at once. Fields under unknown tags
 * survive a round trip through the extension object at the end.
 */
namespace datagram {

  /// <summary>
  /// ProtoContract lets protobuf-net serialize the type under the contract name Data. Serializable
  /// separately marks it for .NET runtime serialization, which has nothing to do with the protobuf
  /// wire format. IExtensible lets protobuf-net keep fields whose tags are not declared below
  /// instead of dropping them.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Data")]
  public class Data : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Starts at 0, so a new instance matches the DefaultValue below and writes nothing for tag 1
    /// until it is set.
    /// </summary>
    private int _protocolId = default(int);
    /// <summary>
    /// TwosComplement writes the int as a plain varint, so 100 takes one byte and 300 takes two.
    /// Any negative value is sign-extended to 64 bits and takes ten bytes. Because DefaultValue is
    /// 0 and IsRequired is false, protobuf-net skips the field when it is 0, and a decoded message
    /// without tag 1 reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"protocolId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int protocolId {
      get { return _protocolId; }
      // The setter does no validation, so any int is stored and sent as is, including one that
      // matches no payload.
      set { _protocolId = value; }
    }
    /// <summary>
    /// Payload fields start null, and protobuf-net writes a sub-message field only when it holds an
    /// instance. A fresh Data with protocolId 0 therefore encodes as zero bytes until something is
    /// assigned.
    /// </summary>
    private message.ReqJoinGame _reqJoinGame = null;
    /// <summary>
    /// Tag 10101 with the length-delimited wire type 2 gives a key of 10101 × 8 + 2 = 80810. That
    /// is above 16383, so the key needs a three-byte varint. Every payload tag here, up to 90302,
    /// stays below 262144 and so also costs three key bytes, against one for protocolId. The
    /// sub-message body follows as a length prefix plus its own encoded fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10101, IsRequired = false, Name=@"reqJoinGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqJoinGame reqJoinGame {
      get { return _reqJoinGame; }
      set { _reqJoinGame = value; }
    }
    /// <summary>
    /// This field pairs with reqJoinGame on the adjacent tags 10101 and 10102. The same Req/Res
    /// pairing on consecutive odd and even tags repeats through 10110, again in 10201–10206, and
    /// again in 90201–90204.
    /// </summary>
    private message.ResJoinGame _resJoinGame = null;
    [global::ProtoBuf.ProtoMember(10102, IsRequired = false, Name=@"resJoinGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResJoinGame resJoinGame {
      get { return _resJoinGame; }
      set { _resJoinGame = value; }
    }
    private message.ReqAltPlayer _reqAltPlayer = null;
    [global::ProtoBuf.ProtoMember(10103, IsRequired = false, Name=@"reqAltPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqAltPlayer reqAltPlayer {
      get { return _reqAltPlayer; }
      set { _reqAltPlayer = value; }
    }
    private message.ResAltPlayer _resAltPlayer = null;
    [global::ProtoBuf.ProtoMember(10104, IsRequired = false, Name=@"resAltPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResAltPlayer resAltPlayer {
      get { return _resAltPlayer; }
      set { _resAltPlayer = value; }
    }
    /// <summary>
    /// DataFormat.Default on a sub-message means the length-prefixed form. An empty but non-null
    /// instance is therefore still written, as its three-byte key plus a zero length byte: four
    /// bytes in all.
    /// </summary>
    private message.ReqChangeHostComplete _reqChangeHostComplete = null;
    [global::ProtoBuf.ProtoMember(10105, IsRequired = false, Name=@"reqChangeHostComplete", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqChangeHostComplete reqChangeHostComplete {
      get { return _reqChangeHostComplete; }
      set { _reqChangeHostComplete = value; }
    }
    private message.ResChangeHostComplete _resChangeHostComplete = null;
    [global::ProtoBuf.ProtoMember(10106, IsRequired = false, Name=@"resChangeHostComplete", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResChangeHostComplete resChangeHostComplete {
      get { return _resChangeHostComplete; }
      set { _resChangeHostComplete = value; }
    }
    private message.ReqJoinGameAudience _reqJoinGameAudience = null;
    [global::ProtoBuf.ProtoMember(10107, IsRequired = false, Name=@"reqJoinGameAudience", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqJoinGameAudience reqJoinGameAudience {
      get { return _reqJoinGameAudience; }
      set { _reqJoinGameAudience = value; }
    }
    private message.ResJoinGameAudience _resJoinGameAudience = null;
    [global::ProtoBuf.ProtoMember(10108, IsRequired = false, Name=@"resJoinGameAudience", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResJoinGameAudience resJoinGameAudience {
      get { return _resJoinGameAudience; }
      set { _resJoinGameAudience = value; }
    }
    private message.ReqCheckRoomAlive _reqCheckRoomAlive = null;
    [global::ProtoBuf.ProtoMember(10109, IsRequired = false, Name=@"reqCheckRoomAlive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqCheckRoomAlive reqCheckRoomAlive {
      get { return _reqCheckRoomAlive; }
      set { _reqCheckRoomAlive = value; }
    }
    private message.ResCheckRoomAlive _resCheckRoomAlive = null;
    [global::ProtoBuf.ProtoMember(10110, IsRequired = false, Name=@"resCheckRoomAlive", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResCheckRoomAlive resCheckRoomAlive {
      get { return _resCheckRoomAlive; }
      set { _resCheckRoomAlive = value; }
    }

    /// <summary>
    /// Tags jump here from 10110 to 10201. protobuf only needs tags to be unique within a message,
    /// so the gap costs nothing on the wire and leaves 10111–10200 unused by this class.
    /// </summary>
    private message.ReqGameRule _reqGameRule = null;
    [global::ProtoBuf.ProtoMember(10201, IsRequired = false, Name=@"reqGameRule", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqGameRule reqGameRule {
      get { return _reqGameRule; }
      set { _reqGameRule = value; }
    }
    private message.ResGameRule _resGameRule = null;
    [global::ProtoBuf.ProtoMember(10202, IsRequired = false, Name=@"resGameRule", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResGameRule resGameRule {
      get { return _resGameRule; }
      set { _resGameRule = value; }
    }
    /// <summary>
    /// Assigning null clears a payload. The setter stores the null unchanged, and the field is left
    /// out the next time this Data is written.
    /// </summary>
    private message.ReqPlayerReturn _reqPlayerReturn = null;
    [global::ProtoBuf.ProtoMember(10203, IsRequired = false, Name=@"reqPlayerReturn", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqPlayerReturn reqPlayerReturn {
      get { return _reqPlayerReturn; }
      set { _reqPlayerReturn = value; }
    }
    private message.ResPlayerReturn _resPlayerReturn = null;
    [global::ProtoBuf.ProtoMember(10204, IsRequired = false, Name=@"resPlayerReturn", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResPlayerReturn resPlayerReturn {
      get { return _resPlayerReturn; }
      set { _resPlayerReturn = value; }
    }
    private message.ReqReceivedGameEnd _reqReceivedGameEnd = null;
    [global::ProtoBuf.ProtoMember(10205, IsRequired = false, Name=@"reqReceivedGameEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqReceivedGameEnd reqReceivedGameEnd {
      get { return _reqReceivedGameEnd; }
      set { _reqReceivedGameEnd = value; }
    }
    private message.ResReceivedGameEnd _resReceivedGameEnd = null;
    [global::ProtoBuf.ProtoMember(10206, IsRequired = false, Name=@"resReceivedGameEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResReceivedGameEnd resReceivedGameEnd {
      get { return _resReceivedGameEnd; }
      set { _resReceivedGameEnd = value; }
    }

    /// <summary>
    /// The 301xx tags are declared before the 201xx block. Declaration order has no effect on
    /// decoding, because protobuf readers accept fields in any order and match them by tag alone.
    /// </summary>
    private message.NtfReceived _ntfReceived = null;
    [global::ProtoBuf.ProtoMember(30101, IsRequired = false, Name=@"ntfReceived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.NtfReceived ntfReceived {
      get { return _ntfReceived; }
      set { _ntfReceived = value; }
    }
    /// <summary>
    /// The Ntf fields here occupy 30101–30102. The Ntf prefix appears again at 90102, so prefix and
    /// tag range do not map one to one.
    /// </summary>
    private message.NtfReceiveArrivalTime _ntfReceiveArrivalTime = null;
    [global::ProtoBuf.ProtoMember(30102, IsRequired = false, Name=@"ntfReceiveArrivalTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.NtfReceiveArrivalTime ntfReceiveArrivalTime {
      get { return _ntfReceiveArrivalTime; }
      set { _ntfReceiveArrivalTime = value; }
    }

    /// <summary>
    /// Each Psh field, like every payload here, is independent and optional. The class offers no
    /// member that reports which payload was filled, so finding it means testing fields for null or
    /// reading protocolId.
    /// </summary>
    private message.PshGameCountdown _pshGameCountdown = null;
    [global::ProtoBuf.ProtoMember(20101, IsRequired = false, Name=@"pshGameCountdown", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameCountdown pshGameCountdown {
      get { return _pshGameCountdown; }
      set { _pshGameCountdown = value; }
    }
    private message.PshGameStart _pshGameStart = null;
    [global::ProtoBuf.ProtoMember(20102, IsRequired = false, Name=@"pshGameStart", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameStart pshGameStart {
      get { return _pshGameStart; }
      set { _pshGameStart = value; }
    }
    private message.PshGameEnd _pshGameEnd = null;
    [global::ProtoBuf.ProtoMember(20103, IsRequired = false, Name=@"pshGameEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameEnd pshGameEnd {
      get { return _pshGameEnd; }
      set { _pshGameEnd = value; }
    }
    private message.PshGameTeamAppearance _pshGameTeamAppearance = null;
    [global::ProtoBuf.ProtoMember(20104, IsRequired = false, Name=@"pshGameTeamAppearance", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameTeamAppearance pshGameTeamAppearance {
      get { return _pshGameTeamAppearance; }
      set { _pshGameTeamAppearance = value; }
    }
    private message.PshGameReady _pshGameReady = null;
    [global::ProtoBuf.ProtoMember(20105, IsRequired = false, Name=@"pshGameReady", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameReady pshGameReady {
      get { return _pshGameReady; }
      set { _pshGameReady = value; }
    }
    private message.PshAllReceivedGameEnd _pshAllReceivedGameEnd = null;
    [global::ProtoBuf.ProtoMember(20106, IsRequired = false, Name=@"pshAllReceivedGameEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshAllReceivedGameEnd pshAllReceivedGameEnd {
      get { return _pshAllReceivedGameEnd; }
      set { _pshAllReceivedGameEnd = value; }
    }

    /// <summary>
    /// Tags 20201–20204 form a block separate from 20101–20106. The tag, not the property name,
    /// identifies a field on the wire, so renumbering any of these breaks decoding against peers
    /// that still use the old numbers.
    /// </summary>
    private message.PshSyncGame _pshSyncGame = null;
    [global::ProtoBuf.ProtoMember(20201, IsRequired = false, Name=@"pshSyncGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshSyncGame pshSyncGame {
      get { return _pshSyncGame; }
      set { _pshSyncGame = value; }
    }
    private message.PshSyncLastKill _pshSyncLastKill = null;
    [global::ProtoBuf.ProtoMember(20202, IsRequired = false, Name=@"pshSyncLastKill", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshSyncLastKill pshSyncLastKill {
      get { return _pshSyncLastKill; }
      set { _pshSyncLastKill = value; }
    }
    private message.PshRequestSyncHero _pshRequestSyncHero = null;
    [global::ProtoBuf.ProtoMember(20203, IsRequired = false, Name=@"pshRequestSyncHero", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshRequestSyncHero pshRequestSyncHero {
      get { return _pshRequestSyncHero; }
      set { _pshRequestSyncHero = value; }
    }
    private message.PshRequestSyncGame _pshRequestSyncGame = null;
    [global::ProtoBuf.ProtoMember(20204, IsRequired = false, Name=@"pshRequestSyncGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshRequestSyncGame pshRequestSyncGame {
      get { return _pshRequestSyncGame; }
      set { _pshRequestSyncGame = value; }
    }

    /// <summary>
    /// The Name values in ProtoMember, such as pshPlayerTimeOut, serve protobuf-net's schema output
    /// and do not appear in the binary encoding. Renaming a property alone therefore leaves the
    /// wire format unchanged.
    /// </summary>
    private message.PshPlayerTimeOut _pshPlayerTimeOut = null;
    [global::ProtoBuf.ProtoMember(20301, IsRequired = false, Name=@"pshPlayerTimeOut", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshPlayerTimeOut pshPlayerTimeOut {
      get { return _pshPlayerTimeOut; }
      set { _pshPlayerTimeOut = value; }
    }
    private message.PshTimeOut _pshTimeOut = null;
    [global::ProtoBuf.ProtoMember(20302, IsRequired = false, Name=@"pshTimeOut", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshTimeOut pshTimeOut {
      get { return _pshTimeOut; }
      set { _pshTimeOut = value; }
    }
    private message.PshChangeHost _pshChangeHost = null;
    [global::ProtoBuf.ProtoMember(20303, IsRequired = false, Name=@"pshChangeHost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshChangeHost pshChangeHost {
      get { return _pshChangeHost; }
      set { _pshChangeHost = value; }
    }
    private message.PshGameLost _pshGameLost = null;
    [global::ProtoBuf.ProtoMember(20304, IsRequired = false, Name=@"pshGameLost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshGameLost pshGameLost {
      get { return _pshGameLost; }
      set { _pshGameLost = value; }
    }
    private message.PshHostTimeOut _pshHostTimeOut = null;
    [global::ProtoBuf.ProtoMember(20305, IsRequired = false, Name=@"pshHostTimeOut", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshHostTimeOut pshHostTimeOut {
      get { return _pshHostTimeOut; }
      set { _pshHostTimeOut = value; }
    }

    /// <summary>
    /// 40101 opens the Mlt fields, which run without gaps to 40113. A new field needs a tag not
    /// already taken in this class, for example 40114; protobuf-net fails when it builds the type
    /// model if two members share a tag.
    /// </summary>
    private message.MltHeartbeat _mltHeartbeat = null;
    [global::ProtoBuf.ProtoMember(40101, IsRequired = false, Name=@"mltHeartbeat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltHeartbeat mltHeartbeat {
      get { return _mltHeartbeat; }
      set { _mltHeartbeat = value; }
    }
    private message.MltChat _mltChat = null;
    [global::ProtoBuf.ProtoMember(40102, IsRequired = false, Name=@"mltChat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltChat mltChat {
      get { return _mltChat; }
      set { _mltChat = value; }
    }
    private message.MltPos _mltPos = null;
    [global::ProtoBuf.ProtoMember(40103, IsRequired = false, Name=@"mltPos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltPos mltPos {
      get { return _mltPos; }
      set { _mltPos = value; }
    }
    private message.MltDamage _mltDamage = null;
    [global::ProtoBuf.ProtoMember(40104, IsRequired = false, Name=@"mltDamage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltDamage mltDamage {
      get { return _mltDamage; }
      set { _mltDamage = value; }
    }
    private message.MltSyncPlayer _mltSyncPlayer = null;
    [global::ProtoBuf.ProtoMember(40105, IsRequired = false, Name=@"mltSyncPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncPlayer mltSyncPlayer {
      get { return _mltSyncPlayer; }
      set { _mltSyncPlayer = value; }
    }
    private message.MltSyncLand _mltSyncLand = null;
    [global::ProtoBuf.ProtoMember(40106, IsRequired = false, Name=@"mltSyncLand", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncLand mltSyncLand {
      get { return _mltSyncLand; }
      set { _mltSyncLand = value; }
    }
    private message.MltPosSkillRangeObject _mltPosSkillRangeObject = null;
    [global::ProtoBuf.ProtoMember(40107, IsRequired = false, Name=@"mltPosSkillRangeObject", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltPosSkillRangeObject mltPosSkillRangeObject {
      get { return _mltPosSkillRangeObject; }
      set { _mltPosSkillRangeObject = value; }
    }
    private message.MltSyncBattleScore _mltSyncBattleScore = null;
    [global::ProtoBuf.ProtoMember(40108, IsRequired = false, Name=@"mltSyncBattleScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncBattleScore mltSyncBattleScore {
      get { return _mltSyncBattleScore; }
      set { _mltSyncBattleScore = value; }
    }
    private message.MltSyncHero _mltSyncHero = null;
    [global::ProtoBuf.ProtoMember(40109, IsRequired = false, Name=@"mltSyncHero", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncHero mltSyncHero {
      get { return _mltSyncHero; }
      set { _mltSyncHero = value; }
    }
    private message.MltCheckArrivalTime _mltCheckArrivalTime = null;
    [global::ProtoBuf.ProtoMember(40110, IsRequired = false, Name=@"mltCheckArrivalTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltCheckArrivalTime mltCheckArrivalTime {
      get { return _mltCheckArrivalTime; }
      set { _mltCheckArrivalTime = value; }
    }
    private message.MltSyncSkillObject _mltSyncSkillObject = null;
    [global::ProtoBuf.ProtoMember(40111, IsRequired = false, Name=@"mltSyncSkillObject", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncSkillObject mltSyncSkillObject {
      get { return _mltSyncSkillObject; }
      set { _mltSyncSkillObject = value; }
    }
    private message.MltCreateSkillObject _mltCreateSkillObject = null;
    [global::ProtoBuf.ProtoMember(40112, IsRequired = false, Name=@"mltCreateSkillObject", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltCreateSkillObject mltCreateSkillObject {
      get { return _mltCreateSkillObject; }
      set { _mltCreateSkillObject = value; }
    }
    private message.MltSyncHeroBuff _mltSyncHeroBuff = null;
    [global::ProtoBuf.ProtoMember(40113, IsRequired = false, Name=@"mltSyncHeroBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltSyncHeroBuff mltSyncHeroBuff {
      get { return _mltSyncHeroBuff; }
      set { _mltSyncHeroBuff = value; }
    }

    /// <summary>
    /// Three more Mlt payloads sit under 50101–50103, so the Mlt prefix spans two separate tag
    /// ranges.
    /// </summary>
    private message.MltAction _mltAction = null;
    [global::ProtoBuf.ProtoMember(50101, IsRequired = false, Name=@"mltAction", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltAction mltAction {
      get { return _mltAction; }
      set { _mltAction = value; }
    }
    private message.MltDead _mltDead = null;
    [global::ProtoBuf.ProtoMember(50102, IsRequired = false, Name=@"mltDead", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltDead mltDead {
      get { return _mltDead; }
      set { _mltDead = value; }
    }
    private message.MltCaptureLand _mltCaptureLand = null;
    [global::ProtoBuf.ProtoMember(50103, IsRequired = false, Name=@"mltCaptureLand", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.MltCaptureLand mltCaptureLand {
      get { return _mltCaptureLand; }
      set { _mltCaptureLand = value; }
    }

    /// <summary>
    /// 90101 and 90102 pair a Psh and an Ntf payload. Together with the 902xx and 903xx tags below,
    /// these are the highest tags in the class, and all of them still fall within the three-byte
    /// key range.
    /// </summary>
    private message.PshFindHost _pshFindHost = null;
    [global::ProtoBuf.ProtoMember(90101, IsRequired = false, Name=@"pshFindHost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshFindHost pshFindHost {
      get { return _pshFindHost; }
      set { _pshFindHost = value; }
    }
    private message.NtfFindHost _ntfFindHost = null;
    [global::ProtoBuf.ProtoMember(90102, IsRequired = false, Name=@"ntfFindHost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.NtfFindHost ntfFindHost {
      get { return _ntfFindHost; }
      set { _ntfFindHost = value; }
    }

    /// <summary>
    /// The login and logout payloads follow the Req/Res pattern on 90201–90204. Each is null until
    /// assigned and is left out of the encoding while null.
    /// </summary>
    private message.ReqLoginGame _reqLoginGame = null;
    [global::ProtoBuf.ProtoMember(90201, IsRequired = false, Name=@"reqLoginGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqLoginGame reqLoginGame {
      get { return _reqLoginGame; }
      set { _reqLoginGame = value; }
    }
    private message.ResLoginGame _resLoginGame = null;
    [global::ProtoBuf.ProtoMember(90202, IsRequired = false, Name=@"resLoginGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResLoginGame resLoginGame {
      get { return _resLoginGame; }
      set { _resLoginGame = value; }
    }
    private message.ReqLogoutGame _reqLogoutGame = null;
    [global::ProtoBuf.ProtoMember(90203, IsRequired = false, Name=@"reqLogoutGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ReqLogoutGame reqLogoutGame {
      get { return _reqLogoutGame; }
      set { _reqLogoutGame = value; }
    }
    private message.ResLogoutGame _resLogoutGame = null;
    [global::ProtoBuf.ProtoMember(90204, IsRequired = false, Name=@"resLogoutGame", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.ResLogoutGame resLogoutGame {
      get { return _resLogoutGame; }
      set { _resLogoutGame = value; }
    }

    /// <summary>
    /// This is the last payload block, 90301–90302. A decoded Data that carried neither tag leaves
    /// both properties null.
    /// </summary>
    private message.PshAddPlayer _pshAddPlayer = null;
    [global::ProtoBuf.ProtoMember(90301, IsRequired = false, Name=@"pshAddPlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshAddPlayer pshAddPlayer {
      get { return _pshAddPlayer; }
      set { _pshAddPlayer = value; }
    }
    private message.PshRemovePlayer _pshRemovePlayer = null;
    [global::ProtoBuf.ProtoMember(90302, IsRequired = false, Name=@"pshRemovePlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public message.PshRemovePlayer pshRemovePlayer {
      get { return _pshRemovePlayer; }
      set { _pshRemovePlayer = value; }
    }
    /// <summary>
    /// Holds fields that protobuf-net read but could not map to any tag declared in this class. It
    /// stays null until protobuf-net asks for it. Keeping it lets those fields be written back out
    /// when this instance is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// This is an explicit interface implementation, so it is reachable only through an IExtensible
    /// reference. It delegates to Extensible.GetExtensionObject and passes the field by ref, so a
    /// store created there is kept in this instance. With createIfMissing true the store is created
    /// on first need; otherwise the result may be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
