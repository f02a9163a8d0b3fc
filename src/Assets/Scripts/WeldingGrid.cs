using System.Collections.Generic;
using UnityEngine;

public class WeldingGrid : MonoBehaviour
{
    public GameObject blockObject;
    /// <summary>
    /// Indexed [i, j], with i along world x and j along world z. Block [i, j] sits at (-4.5 + i, 0,
    /// -4.5 + j).
    /// </summary>
    public GameObject[,] grid = new GameObject[10, 10];
    private int currentI;
    private int currentJ;
    /// <summary>
    /// progress turns counterclockwise (Right to Up). altProgress turns clockwise (Up to Right).
    /// </summary>
    private Dictionary<string, string> progress = new Dictionary<string, string>()
    {
        {"Right","Up" },
        {"Up","Left" },
        {"Left","Down" },
        {"Down","Right" },
    };
    private Dictionary<string, string> altProgress = new Dictionary<string, string>()
    {
        {"Up","Right" },
        {"Right","Down" },
        {"Down","Left" },
        {"Left","Up" },
    };
    private string direction;
    private bool alt;
    public int victoryI;
    public int victoryJ;
    // Start is called before the first frame update
    void Start()
    {
        var current = progress;
        direction = "Right";
        //The player will always start in the bottom left
        //Decide whether the game will start off by going up or Right first
        if (Random.value < 0.5f)
        {
            direction = "Up";
            current = altProgress;
            alt = true;
        }
        //For every one of the 10 spaces in the grid
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                //Create a block object
                var block = Instantiate(blockObject);
                //Position it in the world using the -4.5 to 4.5 coordinate system 
                block.transform.position = new Vector3(-4.5f + i, 0, -4.5f + j);
                //Add it to the grid object so we can access them later to check if a path has been carved through it
                grid[i, j] = block;
            }
        }

        //We're going to use this number to tell us how long the current line should be
        int count = 10;
        //First time, draw a straight limited only by the borders
        DrawLine(direction, count);
        // Each line counts its starting cell, so consecutive lines share a corner cell. From
        // (0,0): Right 10 ends at (9,0), Up 9 ends at (9,8), Left 8 ends at (2,8), spiralling
        // inward.
        direction = current[direction];
        count--;
        //Following steps, draw a random length inbetween borders/prev path. Then, rather than turn, cross the new path. Crossing will make the path corkscrew out until 10 units long.
        while (count >= 1)
        {
            //There's a 50% chance for a normal loop, 50% chance for a quick straight
            //Also there's always going to be a normal loop if we're `<` below a 3 length straight
            if (count <= 2 || Random.value < 0.5f)
            {
                DrawLine(direction, count);
                direction = current[direction];
                count--;
            }
            else
            {
                // Only reached with count at least 3. A 3-cell stub, a turn, a count - 1 line,
                // then the turn direction reverses.
                DrawLine(direction, 3);
                direction = current[direction];
                DrawLine(direction, count - 1);
                
                // Returns the table opposite to the current alt, then toggles alt so the flag
                // keeps matching the table in use.
                current = Swap();
                direction = current[direction];
                count -= 2;//Two steps increment this time
            }
        }

        //Save the final position for win-state check in the player
        victoryI = currentI;
        // The goal is the cell where the last line ended.
        victoryJ = currentJ;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Blocks are instantiated without a parent, so destroying this object alone would leave them
    /// in the scene.
    /// </summary>
    public void Recycle()
    {
        //Destroy everything because we're going to make a new grid
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                Destroy(grid[i, j]);
            }
        }
        Destroy(gameObject);
    }

    Dictionary<string, string> Swap()
    {
        var currentProgress = alt ? progress : altProgress;
        alt = !alt;
        return currentProgress;
    }

    void DrawLine(string direction, int length)
    {
        for (int i = 0; i < length; i++)
        {
            //Based on the type, move the current position by 1
            switch(direction)
            {
                case "Up":
                    // i starts at 0, so the current cell is cleared again before moving on.
                    grid[currentI, currentJ + i].SetActive(false);
                    break;
                case "Down":
                    grid[currentI, currentJ - i].SetActive(false);
                    break;
                case "Right":
                    grid[currentI + i, currentJ].SetActive(false);
                    break;
                case "Left":
                    grid[currentI - i, currentJ].SetActive(false);
                    break;
            }
        }
        // The position moves length - 1 cells, landing on the last cell cleared.
        AddLength(currentI, currentJ, length, out currentI, out currentJ, direction);
    }

    void AddLength(int i, int j, int length, out int outI, out int outJ, string direction)
    {
        //since the length counts the starting step
        length -= 1;
        //Add and set the current position to an incremented change in the direction
        outI = i;
        outJ = j;
        switch (direction)
        {
            case "Up":
                outJ = j + length;
                break;
            case "Down":
                outJ = j - length;
                break;
            case "Right":
                outI = i + length;
                break;
            case "Left":
                outI = i - length;
                break;
        }
    }
    

}
