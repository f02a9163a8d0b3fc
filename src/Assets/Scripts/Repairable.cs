/*
 * Defines ingredient and repairable item assets; a repairable's recipe lists how many of each
 * ingredient it needs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Ingredient.asset", menuName = "Gameplay/Ingredient", order = 100)]
public class Ingredient : ScriptableObject
{
    public string Name;
    public Sprite Icon;
}
[CreateAssetMenu(fileName = "Repairable.asset", menuName = "Gameplay/Repairable", order = 100)]
public class Repairable : ScriptableObject
{
    public string Name;
    public Sprite PreviewImage;
    public string MinigameScene;

    [HideInInspector]
    public List<RecipeElement> Recipe;

    /// <summary>
    /// Returns the count from the first recipe entry for the ingredient, or 0 if there is none; a
    /// null recipe is first replaced by an empty list.
    /// </summary>
    public int GetCost(Ingredient i)
    {
        if (Recipe == null)
        {
            Recipe = new List<RecipeElement>();
        }
        foreach(var el in Recipe)
        {
            if(el.ingredient == i)
            {
                return el.count;
            }
        }
        return 0;
    }
}

[System.Serializable]
public class RecipeElement
{
    public Ingredient ingredient;
    public int count;
}
