/*
 * Assigns the NPC a random requested item type and shows that item's preview sprite, and plays an
 * animation and sound when the player enters the trigger. While the player stays inside, NPCs
 * compete for the player's ClosestNPC slot, and the NPC holding it trades one matching repaired
 * item for a point when A is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPC : MonoBehaviour
{
    public Repairable[] randomItemTypes;
    public Repairable itemType;

    MeshRenderer mr;
    Animator _Animator;
    [SerializeField]
    GameObject _SpawnOnGiven;

    public bool Given;

    public AudioSource comStaticRequest;
    public AudioSource comStaticThanks;

    // Start is called before the first frame update
    void Start()
    {
        itemType = randomItemTypes[Random.Range(0, randomItemTypes.Length)];
        _Animator = GetComponent<Animator>();
        mr = gameObject.GetComponent<MeshRenderer>();
        // Walks down the first child three levels to reach the Image that shows the requested
        // item's preview.
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = itemType.PreviewImage;

    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == Player.Instance.gameObject)
        {
            _Animator.SetBool("Enabled", true);

            if (comStaticRequest)
            {
                comStaticRequest.Play();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Player.Instance.gameObject)
        {
            _Animator.SetBool("Enabled", false);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject != Player.Instance.gameObject) return; // only the player is handed items
        Player P = Player.Instance;
        // Only an NPC still waiting for an item may claim the slot, and only if the slot is empty
        // or this NPC is nearer to the player than the current holder.
        if (!Given && (P.ClosestNPC == null || (Vector3.Distance(transform.position, P.transform.position) < Vector3.Distance(P.ClosestNPC.transform.position, P.transform.position))))
        {
            P.ClosestNPC = this;
        }
        if(P.ClosestNPC == this)
        {
            if (P.repairedItems.ContainsKey(itemType) && P.repairedItems[itemType] > 0)
            {
                if (InputManager.GetA())
                {
                    P.repairedItems[itemType]--;
                    P.score++;
                    Given = true;
                    // Clears the slot so another NPC in range can claim it on a later stay
                    // callback.
                    P.ClosestNPC = null;

                    var newItem = Instantiate(_SpawnOnGiven);
                    newItem.transform.position = transform.position;
                }
            }
        }

    }
    public void Fade()
    {
        if (comStaticThanks)
        { comStaticThanks.Play(); }
    }
}
