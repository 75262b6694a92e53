using Xunit;
public class SmokeTest : HostTest
{
    [Fact]
    public void Builds()
    {
        BuildScene();
        Run(0.2f);
        Assert.Contains("IRTips", UnityEngine.Engine.DumpScreen());
    }
}
