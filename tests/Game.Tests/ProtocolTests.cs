using System.IO;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void StructureBattleScoreRoundTripsThroughItsContract()
    {
        var score = new structure.BattleScore { battleScore = 1234, killCount = 3 };
        var ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, score);
        ms.Position = 0;
        var back = ProtoBuf.Serializer.Deserialize<structure.BattleScore>(ms);
        Assert.Equal(1234, back.battleScore);
        Assert.Equal(3, back.killCount);
    }
}
