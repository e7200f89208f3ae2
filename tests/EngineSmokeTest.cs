using UnityEngine;
using Xunit;

public class EngineSmokeTest : GameTest
{
    [Fact]
    public void LifeTimeRemovesItsObjectAfterItsInterval()
    {
        LifeTime life = Make<LifeTime>("Shell");
        life.LifeTimeInterval = 1;
        GameObject shell = life.gameObject;
        Host.Run(0.9f);
        Assert.True(shell != null);
        Host.Run(0.2f);
        Assert.True(shell == null);
    }
}
