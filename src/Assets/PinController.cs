/*
 * The cable end in a wire-matching minigame. Touching an unlinked pin while empty-handed picks up
 * that pin's color, and touching a different color repaints the cable. Touching the same color
 * draws one of four lines from the previous pin, links both pins, and after the fourth line sets
 * the Minigame win flag. colorMap turns pin color names into line materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinController : MonoBehaviour
{
    /* Class data */
    
    // linerenderer line objects
    public LineRenderer[] lines = new LineRenderer[4];
    public Material[] lineColors = new Material[4];
    /// <summary>
    /// Counts finished connections and picks the next line, so lines needs four entries.
    /// </summary>
    private int lineIndex = 0;

    private Dictionary<string, Material> colorMap;
    MeshRenderer mr;

    // pin data
    public string color = "None";
    private Pin lastPinTouched;
    public bool materialActive = true;
    Color defaultColor;

    public AudioSource pickUpWire;
    public AudioSource wireKaChunk;

    // Start is called before the first frame update
    void Start() {
        mr = GetComponent<MeshRenderer>();
        // This color is restored after each connection to show the cable is empty again.
        defaultColor = mr.material.color;

        // setup the color map
        colorMap = new Dictionary<string, Material>
        {
            { "Blue", lineColors[0] },
            { "Green", lineColors[1] },
            { "Red", lineColors[2] },
            { "Yellow", lineColors[3] }
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // change color
    public void SetColor(Color newColor) {
        // Only the RGB changes, and the current alpha is kept.
        mr.material.color = new Color(newColor.r, newColor.g, newColor.b, mr.material.color.a);
    }

    // when collided with pin, connect
    private void OnCollisionEnter(Collision other)
    {
        Pin dot = other.gameObject.GetComponent<Pin>();
        // Retouching the pin just used is ignored, so it cannot repaint or relink.
        if (lastPinTouched == dot)
        {
            return;
        }
        if (dot && !dot.linked)
        {
            Color otherColor = dot.gameObject.GetComponent<MeshRenderer>().material.color;
            if (materialActive) //Pick up cable
            {
                // The line starts at lastPinTouched, which is the pin this color was picked up
                // from.
                if (color == dot.color) //Connect matching pin
                {
                    lines[lineIndex].gameObject.SetActive(true);
                    lines[lineIndex].SetPositions(new Vector3[] { lastPinTouched.gameObject.transform.position,
                                                               dot.gameObject.transform.position });
                    lines[lineIndex].material = colorMap[dot.color];
                    lastPinTouched.linked = true;
                    dot.linked = true;
                    mr.material.color = defaultColor;
                    // Dropping the cable means the next pin touched takes the repaint branch
                    // below.
                    materialActive = false;
                    color = "None";
                    lineIndex++;

                    if (lineIndex >= 4) {
                        Minigame.Instance.won = true; // set that the player has won the minigame
                    }
                    if (wireKaChunk) {
                        wireKaChunk.Play();
                    }
                }
                else //Paint cable
                {
                    SetColor(otherColor);
                    color = dot.color;
                    if (pickUpWire) {
                        pickUpWire.Play();
                    }
                }
            }
            else //Paint cable
            {
                SetColor(otherColor);
                // Marks that a color is now carried.
                materialActive = true;
                color = dot.color;
                if (pickUpWire) {
                    pickUpWire.Play();
                }
            }
            // Only unlinked pins that passed the checks are recorded.
            lastPinTouched = dot;
        }
    }
}
