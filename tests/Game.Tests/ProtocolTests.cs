using System.IO;
using Xunit;

public class ProtocolTests
{
    static packet.GamePacket RoundTrip(packet.GamePacket gp)
    {
        var serializer = new CpsSerializer();
        var ms = new MemoryStream();
        serializer.Serialize(ms, gp);
        ms.Position = 0;
        return (packet.GamePacket)serializer.Deserialize(ms, null, typeof(packet.GamePacket));
    }

    [Fact]
    public void GamePacketWithResLoginAndNestedUserRoundTripsThroughCpsSerializer()
    {
        var user = new structure.User { userId = 42, sno = "ABCDEFG1234", name = "tester", mainHeroId = 5, mainDeckNo = 1, battleRank = structure.BattleRank.THIRD };
        user.guildList.Add(new structure.Guild { guildId = 9, name = "guild" });
        user.phrase.Add(11);
        var res = new message.ResLogin { isMaintenance = false, user = user, assetBundleServerUrl = "http://127.0.0.1/ab/" };
        var gp = new packet.GamePacket
        {
            session = new packet.Session { seq = 8, result = packet.Result.ERROR_TRANSFER_NOT_FOUND, serverUnixTime = 1700000000, serverAddr = "127.0.0.1" },
            rpc = new packet.Rpc { resLogin = res },
        };

        var back = RoundTrip(gp);

        Assert.Equal(packet.Result.ERROR_TRANSFER_NOT_FOUND, back.session.result);
        Assert.Equal(1700000000, back.session.serverUnixTime);
        Assert.Equal("127.0.0.1", back.session.serverAddr);
        var u = back.rpc.resLogin.user;
        Assert.Equal(42, u.userId);
        Assert.Equal("tester", u.name);
        Assert.Equal(structure.BattleRank.THIRD, u.battleRank);
        Assert.Equal(9, Assert.Single(u.guildList).guildId);
        Assert.Equal(new[] { 11 }, u.phrase);
        Assert.Equal("http://127.0.0.1/ab/", back.rpc.resLogin.assetBundleServerUrl);

        var clone = (structure.User)new CpsProtocol.CpsSerializer().DeepClone(user);
        Assert.NotSame(user, clone);
        Assert.Equal("guild", clone.guildList[0].name);
    }
}
