using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerLandsOnTheGroundThenWalksRight()
    {
        Stage.Ground(0, -1, 20, 1);
        PlayerController player = Stage.Player(0, 2);
        Engine.Run(1);
        Assert.True(player.GetComponent<Controller2D>().collisions.below);
        Assert.Equal(-0.5f + 0.69f, player.transform.position.y, 2);

        Input.SetAxisRaw("Horizontal", 1);
        Engine.Run(1);
        Assert.InRange(player.transform.position.x, 2.3f, 2.6f);
        Assert.Equal(1, player.transform.localScale.x);
    }
}
