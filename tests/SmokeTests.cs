using Xunit;

public class SmokeTests : FarmTest
{
    [Fact]
    public void NewGameStartsOnLevelOneWithTenGrounds()
    {
        Load();
        Assert.Equal(1, Gm.dataConfig.level);
        Assert.Equal(10, Gm.listGroundData.data.Count);
    }
}
