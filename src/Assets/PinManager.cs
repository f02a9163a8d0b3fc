using System.Collections.Generic;
using UnityEngine;

public class PinManager : MonoBehaviour
{
    public Material[] colors = new Material[4];
    public string[] colorNames = new string[4];
    public Pin[] topPins = new Pin[4];
    public Pin[] bottomPins = new Pin[4];

    private Dictionary<Material, string> map;

    // Start is called before the first frame update
    void Start() {
        // Create mapping of material colors
        map = new Dictionary<Material, string>();
        for (int i = 0; i < 4; i++) {
            map[colors[i]] = colorNames[i];
        }

        // randomize first set of pins.
        colors = RandomShuffle(colors);
        for (int i = 0; i < 4; i++) {
            topPins[i].mr.material = colors[i];
            topPins[i].color = map[colors[i]];
        }

        // randomize second set of pins.
        colors = RandomShuffle(colors);
        for (int i = 0; i < 4; i++) {
            bottomPins[i].mr.material = colors[i];
            bottomPins[i].color = map[colors[i]];
        }

    }

    // Update is called once per frame
    void Update() {

    }

    // Randomize order of colors
    Material[] RandomShuffle(Material[] colors) {
        List<Material> randomColors = new List<Material>(colors);
        Material[] newColors = new Material[4];
        for (int i = 0; i < colors.Length; i++) { //Picking out 4 elements from copy randomly
            newColors[i] = randomColors[Random.Range(0, randomColors.Count)]; //Random Selection
            randomColors.Remove(newColors[i]);
        }
        return newColors;
    }
}
