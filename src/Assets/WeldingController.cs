using UnityEngine;

public class WeldingController : MonoBehaviour
{
    // linerenderer line
    public LineRenderer line;
    private WeldingGrid grid;
    public AudioSource metalThunk;
    // Start is called before the first frame update
    void Start()
    {
        grid = GameObject.Find("Grid").GetComponent<WeldingGrid>();
    }

    // Update is called once per frame
    void Update()
    {
        line.SetPosition(line.positionCount - 1, transform.position);
    }

    // add left over position to line when stopped
    public void AddLinePosition() {
        if (metalThunk) {
            metalThunk.Play();
        }
        LineRenderer newLine = Instantiate(line.gameObject).GetComponent<LineRenderer>();
        newLine.SetPosition(0, transform.position);
        line = newLine;

        if (Mathf.Abs(transform.position.x + 4.5f - grid.victoryI) < 0.1 &&
            Mathf.Abs(transform.position.z + 4.5f - grid.victoryJ) < 0.1) {
            grid.Recycle();
            Minigame.Instance.won = true;
        }
    }
}
