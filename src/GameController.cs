/*
 * Recolours the tile grid every frame and opens the end panel once both players have arrived. The
 * block pass shades the tile one unit further along +z behind any higher block (obscured, black),
 * clears that shading behind blocks sunk to -1, and whitens blocks at 0.5. It skips recolouring
 * tiles whose canChange is false, which the players clear while standing on them. A downward ray
 * under each player that has moved paints the tile below red for A or blue for B. PlayerControl
 * searches the blocks array for partner blocks.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from every object tagged Block at that moment.
    /// </summary>
    public GameObject[] blocks;

    public GameObject PlayA;
    public GameObject PlayB;
    private Vector3 PlayAPosition;
    private Vector3 PlayBPosition;
    private PlayerControllerA playerControllerA;
    private PlayerControl playerControllerB;
    public GameObject EndPanel;
    private PanelAnimation panelAnimation;
    /// <summary>
    /// Guards EndPanel activation so it happens only once.
    /// </summary>
    private bool isPlay;

    private void Start()
    {
        blocks = GameObject.FindGameObjectsWithTag("Block");
        PlayAPosition = PlayA.transform.position;
        PlayBPosition = PlayB.transform.position;
        playerControllerA = FindObjectOfType<PlayerControllerA>();
        playerControllerB = FindObjectOfType<PlayerControl>();
        panelAnimation = EndPanel.GetComponent<PanelAnimation>();
    }

    private void Update()
    {
        foreach (GameObject block in blocks)
        {
            // Example: a block at (1, 0.5, 2) marks a lower block at (1, y, 3) as obscured and, if
            // its canChange is true, paints it black; blocks at equal height are not marked.
            if (block.transform.position.y >= -1f)
            {
                
                Vector3 targetBlockPosition = new Vector3(block.transform.position.x, block.transform.position.y,
                    block.transform.position.z + 1);
                foreach (GameObject otherBlock in blocks)
                {
                    if (otherBlock.transform.position.z == targetBlockPosition.z &&
                        otherBlock.transform.position.x == targetBlockPosition.x &&
                        otherBlock.transform.position.y < block.transform.position.y)
                    {
                        Block gameBlock = otherBlock.GetComponent<Block>();
                        gameBlock.hasObscured = true;
                        if (gameBlock.canChange)
                        {
                            otherBlock.GetComponent<Renderer>().material.color = Color.black;
                        }
                    }
                }
            }

            // This match needs the full position, height included, so only a tile also at y = -1
            // directly behind is un-shaded.
            if (block.transform.position.y == -1f)
            {
                Vector3 targetBlockPosition = new Vector3(block.transform.position.x, block.transform.position.y,
                    block.transform.position.z + 1);
                foreach (var otherBlock in blocks)
                {
                    if (otherBlock.transform.position == targetBlockPosition)
                    {
                        Block gameBlock = otherBlock.GetComponent<Block>();
                        gameBlock.hasObscured = false;
                        if (gameBlock.canChange)
                        {
                            otherBlock.GetComponent<Renderer>().material.color = Color.white;
                        }
                    }
                }
            }
            // Blocks at exactly 0.5 are whitened every frame, ignoring canChange.
            if (block.transform.position.y == 0.5f)
            {
                block.GetComponent<Renderer>().material.color = Color.white;
            }

        }

        if (PlayA != null)
        {
            if (PlayB != null)
            {
                // The ray is cast only when the player has moved since the last check, so the tint
                // follows movement. Start seeds the stored positions, so nothing is painted before
                // the first move.
                if (PlayAPosition != PlayA.transform.position)
                {
                    PlayAPosition = PlayA.transform.position;
                    RaycastHit hit;
                    if (Physics.Raycast(PlayAPosition, Vector3.down, out hit))
                    {
                        GameObject block = hit.transform.gameObject;
                        if (block != null)
                        {
                            if (block.CompareTag("Block"))
                            {
                                block.GetComponent<Renderer>().material.color = Color.red;
                            }
                        }
                    }
                }

                if (PlayBPosition != PlayB.transform.position)
                {
                    PlayBPosition = PlayB.transform.position;
                    RaycastHit hit;
                    if (Physics.Raycast(PlayBPosition, Vector3.down, out hit))
                    {
                        GameObject block = hit.transform.gameObject;
                        if (block != null)
                        {
                            if (block.CompareTag("Block"))
                            {
                                block.GetComponent<Renderer>().material.color = Color.blue;
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.Log("玩家B为空");
            }
        }
        else
        {
            Debug.Log("玩家A为空");
        }

        // Both flags must be true in the same frame; each is cleared when its player leaves
        // Finish.
        bool hasArrivedA = playerControllerA.hasArrivated;
        bool hasArrivedB = playerControllerB.hasArrivated;

        if (hasArrivedA && hasArrivedB)
        {
            if (isPlay == false)
            {
                EndPanel.SetActive(true);
                isPlay = true;
            }
        }
    }
}
