/*
 * Checks gathering and the crafting menu by walking the player over pickups with Program.Run
 * scripts. The menu state is read from the text that Run and Status return, from UI objects found
 * by name, and from player.resources. PickUpPipe is the shared setup; it leaves exactly one
 * CraftableItemSelector, the Pipe, in the menu.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class InventoryTests
{
    /// <summary>
    /// The one Resource at that exact x; Single throws if there is none or more than one.
    /// </summary>
    static GameObject ResourceAt(float x) => Object.FindObjectsOfType<Resource>().Single(r => r.transform.position.x == x).gameObject;

    // walks onto the Pipe pickup at (40, -4)
    static CraftableItemSelector PickUpPipe()
    {
        Program.Run("40 Vertical=-1");
        return Object.FindObjectsOfType<CraftableItemSelector>().Single();
    }

    [Fact]
    public void WalkingIntoResourcesGathersThemAndPooledOnesGoBack()
    {
        Player player = Game.Begin();
        GameObject scrap = ResourceAt(40), wire = ResourceAt(39);

        Program.Run("40 Vertical=1");
        Program.Run("10 Horizontal=-1");

        Assert.Equal(1, player.resources[Scenes.Scrap]);
        Assert.Equal(1, player.resources[Scenes.Wire]);
        // Scrap is destroyed when gathered, while the wire survives as an inactive object, the
        // pooled case.
        Assert.True(scrap == null);
        Assert.True(wire != null && !wire.activeSelf);
    }

    [Fact]
    public void PickedUpItemsFillTheMenuThatYOpensAndBCloses()
    {
        Game.Begin();
        Assert.Contains("menu closed", Program.Run("MacY"));
        CraftableItemSelector pipe = PickUpPipe();
        // The pickup at x 40 is gone once it has been taken.
        Assert.DoesNotContain(Object.FindObjectsOfType<RepairablePickup>(), p => p.transform.position.x == 40);

        Assert.Contains("menu open *Pipe", Program.Run("MacY"));
        Assert.Equal("Pipe", GameObject.Find("SelectedItemText").GetComponent<TextMeshProUGUI>().text);
        Transform indicators = GameObject.Find("IngredientSet").transform;
        // Pipe's first ingredient is two Scrap, shown as the text x2 with the Scrap icon.
        Assert.Equal("x2", indicators.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(Scenes.Scrap.Icon, indicators.GetChild(0).GetComponent<Image>().sprite);
        Assert.Contains("menu closed", Program.Run("MacY"));
        // Y opens the menu again so that B can be checked as a second way to close it.
        Program.Run("MacY");
        Assert.Contains("menu closed", Program.Run("MacB"));

        Program.Run("25 Horizontal=-1");
        Program.Run("MacY");
        var radio = Object.FindObjectsOfType<CraftableItemSelector>().Single(c => c.ThisRepairable == Scenes.Radio);
        // Selecting the Radio entry through the EventSystem updates the name and the ingredient
        // indicators on the next run. Radio needs two ingredients, shown as x2 and x1.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(radio.gameObject);
        Program.Run("");
        Assert.Equal("Radio", GameObject.Find("SelectedItemText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(new[] { "x2", "x1" }, indicators.Cast<Transform>().Select(t => t.GetComponent<TextMeshProUGUI>().text));

        var row = (RectTransform)GameObject.Find("CraftableSet").transform;
        // The row, pushed 50 to the side, settles back to anchored x 0 within 10.
        row.anchoredPosition = new Vector2(50, 0);
        Program.Run("10");
        Assert.Equal(0, row.anchoredPosition.x, 3);
    }

    [Fact]
    public void XUsesTheSelectedItemForHealthOnlyWithItsResources()
    {
        Player player = Game.Begin();
        CraftableItemSelector pipe = PickUpPipe();
        player.Damage(5);
        // One Scrap is below Pipe's two, so X refuses: the CannotConsume animator flag is set, and
        // both Scrap and health stay unchanged.
        player.resources[Scenes.Scrap] = 1;

        Program.Run("MacX");
        Assert.True(pipe.GetComponent<Animator>().GetBool("CannotConsume"));
        Assert.Equal((1, player.MaxHealth - 5), (player.resources[Scenes.Scrap], player.health));

        // With 3 Scrap and one point of health missing, X spends 2 Scrap and health ends at
        // MaxHealth. After 30 the used Pipe entry is destroyed.
        player.resources[Scenes.Scrap] = 3;
        player.health = player.MaxHealth - 1;
        Program.Run("MacX");
        Assert.Equal((1, player.MaxHealth), (player.resources[Scenes.Scrap], player.health));
        Assert.Contains("menu closed *Pipe", Program.Status());
        Program.Run("30");
        Assert.True(pipe == null);
    }
}
