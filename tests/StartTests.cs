using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void MainSceneLoadsTheUIWithFullHealth()
    {
        Program.Start();
        string status = Program.Run("2");

        Assert.Contains("scenes Main,UI", status);
        Assert.Equal(Player.Instance.MaxHealth, Player.Instance.health);
        var red = (RectTransform)GameObject.Find("Red").transform;
        Assert.Equal(200, red.sizeDelta.x);
    }

    [Fact]
    public void AxesMoveThePlayerAndTheCameraFollows()
    {
        Program.Start();
        Program.Run("2");
        Transform player = Player.Instance.transform, camera = Camera.main.transform;
        float cameraX = camera.position.x;

        Program.Run("50 Horizontal=1");

        Assert.InRange(player.position.x, 44, 45);
        Assert.True(player.forward.x > 0.99f);
        Assert.Equal(1, player.GetComponent<Animator>().GetFloat("MoveSpeed"));
        Assert.True(camera.position.x > cameraX + 2);
    }
}
