using Xunit;

public class SmokeTests : Play
{
    [Fact]
    public void LobbyLoads()
    {
        Assert.True(PlayerDataSaveManager.Instance.IsLoadAll);
    }
}
