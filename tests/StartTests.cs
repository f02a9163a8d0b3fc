/*
 * Holds the shared Game.Begin setup and the start-up checks. The assembly attribute turns off
 * parallel test runs, because the tests share Program and Player.Instance.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    // starts the main scene and runs until the UI scene has started
    public static Player Begin()
    {
        Program.Start();
        Program.Run("2");
        return Player.Instance;
    }
}

public class StartTests
{
    [Fact]
    public void MainSceneLoadsTheUIWithFullHealth()
    {
        Game.Begin();

        Assert.Contains("scenes Main,UI", Program.Status());
        Assert.Equal(Player.Instance.MaxHealth, Player.Instance.health);
        var red = (RectTransform)GameObject.Find("Red").transform;
        // 200 is the width of a full health bar, the width the fight tests measure damage against.
        Assert.Equal(200, red.sizeDelta.x);
    }

    [Fact]
    public void AxesMoveThePlayerAndTheCameraFollows()
    {
        Game.Begin();
        Transform player = Player.Instance.transform, camera = Camera.main.transform;
        float cameraX = camera.position.x;

        Program.Run("50 Horizontal=1");

        // Holding Horizontal=1 for 50 leaves the player between x 44 and 45 facing +x with
        // MoveSpeed 1. The camera moves more than 2 the same way.
        Assert.InRange(player.position.x, 44, 45);
        Assert.True(player.forward.x > 0.99f);
        Assert.Equal(1, player.GetComponent<Animator>().GetFloat("MoveSpeed"));
        Assert.True(camera.position.x > cameraX + 2);
    }
}
