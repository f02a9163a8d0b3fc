/*
 * Checks small scene behaviours by letting the game run and sampling transforms and components:
 * the bubble and the scrap powerup, a FadeOut added to a new object, and a soldier dying and its
 * foe retargeting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallPartsTests
{
    [Fact]
    public void BubblesFaceTheCameraAndPowerupsBobAndSpin()
    {
        Program.Start();
        Transform scrap = GameObject.Find("Scrap").transform;
        // Samples the scrap's height after each of 125 runs. The tuple makes Program.Run run
        // before y is read, and the ranges below bound the lowest and highest points of the bob.
        var heights = Enumerable.Range(0, 125).Select(i => (Program.Run(""), scrap.position.y).Item2).ToList();

        Transform bubble = GameObject.Find("Bubble").transform;
        Assert.True(Vector3.Dot(bubble.forward, (Camera.main.transform.position - bubble.position).normalized) > 0.999f);
        Assert.InRange(heights.Min(), 0.79f, 0.85f);
        Assert.InRange(heights.Max(), 1.15f, 1.21f);
        // A forward of (-0.707, -0.707) in x and z shows that the scrap has turned away from its
        // starting facing.
        Assert.Equal(-0.707f, scrap.forward.x, 2);
        Assert.Equal(-0.707f, scrap.forward.z, 2);
    }

    [Fact]
    public void FadeOutFadesItsCanvasGroupOutAndBackIn()
    {
        Program.Start();
        var fader = new GameObject("Fader");
        CanvasGroup group = fader.AddComponent<CanvasGroup>();
        FadeOut fade = fader.AddComponent<FadeOut>();
        fade.fadeRate = 2;

        // With fadeRate 2, alpha reaches 0 within 30. After FadeIn it reads 0.4 after 10 and 1
        // after 30 more.
        fade.Fade();
        Program.Run("30");
        Assert.Equal(0, group.alpha);
        fade.FadeIn();
        Program.Run("10");
        Assert.Equal(0.4f, group.alpha, 3);
        Program.Run("30");
        Assert.Equal(1, group.alpha);
    }

    [Fact]
    public void AnEnemyOutOfHealthIsDestroyedAndItsFoeFindsAnother()
    {
        Game.Begin();
        Transform red = GameObject.Find("Red Soldier 1").transform, other = GameObject.Find("Blue Soldier 2").transform;
        Soldier blue = GameObject.Find("Blue Soldier 1").GetComponent<Soldier>();

        // The first point of damage leaves Blue Soldier 1 alive, and the second destroys it. Red
        // then turns to face Blue Soldier 2.
        blue.Damage(1);
        Program.Run("");
        Assert.True(blue != null);
        blue.Damage(1);
        Program.Run("2");

        Assert.True(blue == null);
        Assert.True(Vector3.Dot(red.forward, (other.position - red.position).normalized) > 0.999f);
    }
}
