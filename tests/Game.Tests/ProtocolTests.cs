/*
 * Deep-clones a User holding one nested Guild through CpsSerializer, then checks that the copy is
 * a separate object whose guild list kept its data.
 */
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void UserWithNestedGuildDeepClonesThroughCpsSerializer()
    {
        var user = new structure.User { userId = 42, name = "tester" };
        user.guildList.Add(new structure.Guild { guildId = 9, name = "guild" });

        var clone = (structure.User)new CpsProtocol.CpsSerializer().DeepClone(user);
        Assert.NotSame(user, clone);
        Assert.Equal("guild", clone.guildList[0].name);
    }
}
