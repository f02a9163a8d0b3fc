/*
 * Checks combat in the running game by hand-placing bullets or the player, advancing with
 * Program.Run scripts and then asserting on health, speed, pooled bullets and the AttackImpact
 * effects left in the scene. Fire and ImpactsNear are the shared helpers. Bullets come from a
 * BulletPool, whose Give hands one out and whose Take returns it. Several tests depend on the pool
 * reusing the same Bullet object, and one depends on Give throwing InvalidOperationException once
 * the pool is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FightTests
{
    /// <summary>
    /// Takes a bullet from the pool and restarts it at height 1.53, moving along (dx, 0, dz), with
    /// null as Reset's last argument; ImpactsNear searches at that same height.
    /// </summary>
    static Bullet Fire(BulletPool pool, float x, float z, float dx, float dz)
    {
        Bullet bullet = pool.Give();
        bullet.Reset(new Vector3(x, 1.53f, z), new Vector3(dx, 0, dz), null);
        return bullet;
    }

    /// <summary>
    /// Every AttackImpact within one unit of place, so a test can find the effect a hit or dash
    /// left without knowing its exact position.
    /// </summary>
    static AttackImpact[] ImpactsNear(Vector3 place) =>
        Object.FindObjectsOfType<AttackImpact>().Where(i => (i.transform.position - place).magnitude < 1).ToArray();

    [Fact]
    public void DashSpeedsUpMakesInvincibleAndWaitsForItsCooldown()
    {
        Player player = Game.Begin();
        Controls controls = player.GetComponent<Controls>();
        float speed = controls.speed;

        // During the dash, speed must be the base speed times dashFactor and an impact effect must
        // sit at the player. Damage(1) must leave health at MaxHealth, because the dash makes the
        // player invincible.
        Program.Run("5 LeftShift");
        Assert.Equal(speed * controls.dashFactor, controls.speed);
        AttackImpact[] effects = ImpactsNear(player.transform.position);
        Assert.NotEmpty(effects);
        player.Damage(1);
        Assert.Equal(player.MaxHealth, player.health);

        // After a further 60 the dash is over: speed is back to base, the effects still exist but
        // are inactive, and damage lands again.
        Program.Run("60");
        Assert.Equal(speed, controls.speed);
        Assert.All(effects, e => Assert.True(e && !e.gameObject.activeSelf));
        // Pressing dash again during its cooldown leaves the speed unchanged.
        Program.Run("MacB");
        Assert.Equal(speed, controls.speed);
        player.Damage(1);
        Assert.Equal(player.MaxHealth - 1, player.health);

        // Once 200 more have passed, the cooldown is over and a fresh dash speeds the player up
        // again.
        Program.Run("200");
        Program.Run("2 MacB");
        Assert.Equal(speed * controls.dashFactor, controls.speed);
    }

    [Fact]
    public void SoldiersStandFaceTheNearestEnemyAndFireClipsNearThePlayer()
    {
        Program.Start();
        Player player = Player.Instance;
        player.transform.position = new Vector3(40, 0, 20);
        // With the player at (40, 0, 20) no bullet appears, so the soldiers only fire when the
        // player is near.
        Program.Run("20");
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        player.transform.position = new Vector3(40, 0, 0);
        Soldier red = GameObject.Find("Red Soldier 1").GetComponent<Soldier>();
        // A set, because the same pooled bullet is found on many runs. Its count is the number of
        // distinct bullets red fired over 200 runs, which must equal exactly one clip.
        var shots = new HashSet<Bullet>();
        for (int i = 0; i < 200; i++)
        {
            Program.Run("");
            shots.UnionWith(Object.FindObjectsOfType<Bullet>().Where(b => b.GetParent() == red.gameObject));
        }

        // Red stays on the ground and turns toward +x, facing its nearest enemy.
        Assert.Equal(0, red.transform.position.y, 3);
        Assert.True(red.transform.forward.x > 0.99f);
        Assert.Equal(red.clipSize, shots.Count);
    }

    [Fact]
    public void BulletHitsThePlayerWithAnImpactInItsColour()
    {
        Player player = Game.Begin();
        // A bullet starting at x 37 and heading +x hits the player standing at the start position.
        Fire(BulletPool.DefaultPool, 37, 0, 1, 0);
        Program.Run("20");

        Assert.Equal(player.MaxHealth - 1, player.health);
        Color colour = ImpactsNear(player.transform.position + new Vector3(0, 1.53f, 0)).Single().GetComponent<MeshRenderer>().material.color;
        // The impact takes the bullet's colour; red 1, green 0.5 and alpha 0.5 are checked, and
        // blue is not.
        Assert.Equal((1f, 0.5f, 0.5f), (colour.r, colour.g, colour.a));
    }

    [Fact]
    public void ABulletThatHitsThePlayerAndAWallTogetherGoesBackToItsPoolOnce()
    {
        Player player = Game.Begin();
        player.transform.position = new Vector3(40, 0, -21);
        // Aimed so that it reaches the player and a wall on the same run. With no bounces left,
        // the wall ends it as well as the hit.
        Bullet bullet = Fire(BulletPool.DefaultPool, 34.93f, -16.93f, 0.7071f, -0.7071f);
        bullet.numBounces = 0;
        Program.Run("35");
        Assert.False(bullet.gameObject.activeSelf);

        // Empties the pool until Give throws. The bullet must appear exactly once, so returning it
        // to the pool twice would show up here as a duplicate.
        var handedOut = new List<Bullet>();
        try { while (true) handedOut.Add(BulletPool.DefaultPool.Give()); }
        catch (System.InvalidOperationException) { }
        Assert.Single(handedOut, b => b == bullet);
    }

    [Fact]
    public void BulletsBounceOffObstaclesWhileBouncesLastThenDie()
    {
        Game.Begin();
        // Both bullets head toward -z, into the wall near z -21. The one with numBounces 0 must
        // die there and leave an impact, while the other reflects to +z using up its only bounce.
        Bullet bouncing = Fire(BulletPool.DefaultPool, 38, -14, 0, -1);
        Bullet spent = Fire(BulletPool.DefaultPool, 42, -14, 0, -1);
        spent.numBounces = 0;
        Program.Run("45");

        Assert.True(bouncing.gameObject.activeSelf);
        Assert.True(bouncing.direction.z > 0.99f);
        Assert.Equal(0, bouncing.numBounces);
        Assert.False(spent.gameObject.activeSelf);
        Assert.NotEmpty(ImpactsNear(new Vector3(42, 1.53f, -21.2f)));

        // out of sight it goes back; shot again from beside the wall, it has its bounce and a moment before it can hit
        Program.Run("230");
        Assert.False(bouncing.gameObject.activeSelf);
        Bullet again;
        while ((again = Fire(BulletPool.DefaultPool, 38, -21.45f, 0, 1)) != bouncing) BulletPool.DefaultPool.Take(again);
        Program.Run("5");
        Assert.Equal((true, 1), (again.gameObject.activeSelf && again.direction.z > 0.99f, again.numBounces));
    }

    [Fact]
    public void BulletsOutOfSightGoBackWithoutAnImpact()
    {
        Game.Begin();
        // Fired at x 60, away from everything. After 60 it is back in the pool, and no impact is
        // left where it stopped.
        Bullet bullet = Fire(BulletPool.DefaultPool, 60, 8, 1, 0);
        Program.Run("60");

        Assert.False(bullet.gameObject.activeSelf);
        Assert.Empty(ImpactsNear(bullet.transform.position));
    }

    [Fact]
    public void SplitBulletsSplitAfterTheFuseAndWeaveBulletsWeave()
    {
        Game.Begin();
        var split = GameObject.Find("SplitPool").GetComponent<BulletPool>();
        Bullet bullet = Fire(split, 40, 6, 1, 0);
        Bullet weave = Fire(GameObject.Find("WeavePool").GetComponent<BulletPool>(), 40, 8, 1, 0);
        var sides = new List<float>();
        // Records the weave bullet's z on each run. It starts at 8, and the final check needs it
        // to swing past both 8.5 and 7.5.
        for (int i = 0; i < 60; i++)
        {
            Program.Run("");
            sides.Add(weave.transform.position.z);
            // After 30 runs the split bullet's fuse has run out: it is inactive, and five bullets
            // from split.secondPool lie within 2 units of where it stopped. The first and last of
            // those five that are found move at right angles to each other.
            if (i == 29)
            {
                Assert.False(bullet.gameObject.activeSelf);
                var shards = Object.FindObjectsOfType<Bullet>().Where(b => b.GetPool() == split.secondPool && (b.transform.position - bullet.transform.position).magnitude < 2).ToArray();
                Assert.Equal(5, shards.Length);
                Assert.Equal(0, Vector3.Dot(shards.First().direction, shards.Last().direction), 3);
            }
        }
        Assert.True(sides.Max() > 8.5f && sides.Min() < 7.5f);

        // shot again from the pool, it has its whole fuse
        Bullet again;
        while ((again = Fire(split, 40, 6, 1, 0)) != bullet) split.Take(again);
        Program.Run("30");
        Assert.False(again.gameObject.activeSelf);
    }

    [Fact]
    public void HitsLowerTheHealthBarAndNoHealthEndsTheGame()
    {
        Player player = Game.Begin();
        // Damage 3 narrows the Red bar from its full 200 to 140, so each point costs 20 of width.
        // A further 7 damage ends the game, and the run's output then ends with the game-over
        // scene.
        player.Damage(3);
        Program.Run("");
        Assert.Equal(140, ((RectTransform)GameObject.Find("Red").transform).sizeDelta.x, 3);

        player.Damage(7);
        Assert.EndsWith("scenes GameOverScene", Program.Run(""));
    }
}
