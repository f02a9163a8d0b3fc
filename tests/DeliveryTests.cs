/*
 * Each test starts the game, drives it with scripted input through Program.Run, and checks
 * delivery to NPCs. An NPC must take a repaired item only while the player is near it and holds
 * that NPC's item type. A delivery must score, spend the item and spawn the thanks object, and
 * three deliveries must reach VictoryScene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DeliveryTests
{
    static NPC Npc(int n) => GameObject.Find("NPC " + n).GetComponent<NPC>();

    [Fact]
    public void ANearAnNpcGivesItsItemAndTheThirdDeliveryWins()
    {
        Player player = Game.Begin();
        foreach (int n in new[] { 1, 2, 3 })
        {
            Assert.Equal(Npc(n).itemType.PreviewImage, Npc(n).GetComponentInChildren<Image>().sprite);
            // Gives the player one more of each NPC's wanted item, so every later delivery has
            // something to hand over.
            player.repairedItems[Npc(n).itemType] = player.repairedItems.GetValueOrDefault(Npc(n).itemType) + 1;
        }
        NPC second = Npc(2);
        Program.Run("100 Vertical=1");
        Assert.True(second.GetComponent<Animator>().GetBool("Enabled"));

        int repaired = player.repairedItems[second.itemType];
        Program.Run("MacA");
        Assert.Equal((1, repaired - 1), (player.score, player.repairedItems[second.itemType]));
        // The clone comes from the thanks prefab set on each NPC in the main scene, placed where
        // that NPC stands.
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Thanks(Clone)" && t.position == second.transform.position);

        Program.Run("80 Horizontal=-1");
        Program.Run("MacA");
        Program.Run("160 Horizontal=1");
        Assert.Contains("VictoryScene", Program.Run("MacA"));
    }

    [Fact]
    public void AwayFromAnNpcNothingIsGivenWhileSomethingElseIsNearIt()
    {
        Player player = Game.Begin();
        NPC npc = Npc(1);
        player.repairedItems[npc.itemType] = 1;
        var crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>().isKinematic = true;
        // The crate stands by NPC 1 while the player stays at the start, so another body near the
        // NPC is not enough.
        crate.transform.position = npc.transform.position + new Vector3(1, 1, 0);
        Program.Run("");
        Program.Run("MacA");
        Assert.Equal((0, 1), (player.score, player.repairedItems[npc.itemType]));
    }

    [Fact]
    public void NearAnNpcWithoutItsItemNothingIsGiven()
    {
        Program.Start();
        Program.Run("100 Vertical=1");
        NPC npc = Npc(2);
        Animator animator = npc.GetComponent<Animator>();

        Program.Run("MacA");
        Assert.Equal((0, false), (Player.Instance.score, npc.Given));
        Assert.True(animator.GetBool("Enabled"));
        Program.Run("100 Vertical=-1");
        Assert.False(animator.GetBool("Enabled"));
    }
}
