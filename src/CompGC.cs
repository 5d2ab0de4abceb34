/*
 * Runs the board rules each frame. Block-tagged objects are collected once at start. Any block at
 * y -1 or higher paints a lower block one unit ahead in +z black and marks it hasObscured, and a
 * black block is whitened when a lower block lies one unit behind it in -z. A block at exactly -1
 * clears hasObscured on the +z block at the same height, and blocks at 0.5 are whitened. The block
 * under each player is tinted red for A and blue for B when that player moves, and the first
 * hasArrivated from either controller shows EndPanel once with the winner's name.
 */
using TMPro;
using UnityEngine;

public class CompGC : MonoBehaviour
{
    // 玩家A是使用WASD控制的角色
    public GameObject[] blocks;
    public GameObject PlayA;
    public GameObject PlayB;
    Vector3 PlayAPosition;
    Vector3 PlayBPosition;
    CompPlayAController playerControllerA;
    CompPCB playerControllerB;
    public GameObject EndPanel; // 面板游戏对象  
    public GameObject FinalPanel; // 最终面板游戏对象

    public TextMeshProUGUI WinPlayer;
    UIWinning Timer;
    PanelAnimation panelAnimation;

    bool isPlay;



    void Start()
    {
        // The array is filled only here, so blocks created later are never processed; CompPCB also
        // reads this array for its mirrored-block lookup.
        blocks = GameObject.FindGameObjectsWithTag("Block");
        // These cached positions make the red and blue tinting run only on frames where a player
        // has actually moved.
        PlayAPosition = PlayA.transform.position;
        PlayBPosition = PlayB.transform.position;
        // Both controllers must be found here, because Update reads their hasArrivated on every
        // frame without a null check.
        playerControllerA = FindObjectOfType<CompPlayAController>();
        playerControllerB = FindObjectOfType<CompPCB>();
        panelAnimation = EndPanel.GetComponent<PanelAnimation>();
    }

    void Update()
    {
        foreach (GameObject block in blocks)
        {
            // Example: a block at (2, 0, 3) looks for a block at x 2, z 4 that sits lower than y
            // 0; if it finds one, that block counts as hidden and is painted black.
            if (block.transform.position.y >= -1.0f)
            {
                Vector3 targetBlockPosition = new Vector3(block.transform.position.x, block.transform.position.y, block.transform.position.z+1);
                foreach (GameObject otherBlock in blocks)
                {
                    // X and z are compared with exact float equality, so blocks must sit on exact
                    // grid coordinates to be matched.
                    if (otherBlock.transform.position.z == targetBlockPosition.z && otherBlock.transform.position.x == targetBlockPosition.x && otherBlock.transform.position.y < block.transform.position.y)
                    {
                        //如果车下方（对应平面块）的高出该车所属方块[遮挡了该平面块]
                        Block gameBlock = otherBlock.GetComponent<Block>();
                        gameBlock.hasObscured = true;
                        // canChange is false while a player is on or above the hidden block, so
                        // that block's current colour is kept.
                        if (gameBlock.canChange)
                        {
                            otherBlock.GetComponent<Renderer>().material.color = Color.black;
                                 
                        }
                    }
                }
                // Colour equality compares every component, so a block tinted red or blue by a
                // player never takes this branch.
                if (block.GetComponent<Renderer>().material.color == Color.black)
                {
                    Vector3 previousBlockPosition = new Vector3(block.transform.position.x, block.transform.position.y, block.transform.position.z - 1);
                    foreach (GameObject previousBlock in blocks)
                    {
                        // Example: a black block at (2, 0, 4) with a block at x 2, z 3 below y 0
                        // turns back to white.
                        if (previousBlock.transform.position.x == previousBlockPosition.x && previousBlock.transform.position.z == previousBlockPosition.z && previousBlock.transform.position.y < block.transform.position.y)
                        {
                            block.GetComponent<Renderer>().material.color = Color.white;

                        }
                    }
                }
            }

            // Only a block exactly at -1 matches here, such as a block lowered by CompPCB from
            // -0.5.
            if (block.transform.position.y == -1.0f)
            {
                Vector3 targetBlockPosition = new Vector3(block.transform.position.x, block.transform.position.y, block.transform.position.z + 1);
                foreach (GameObject otherBlock in blocks)
                {
                    // The full position must match, so only the +z neighbour at the same height
                    // has hasObscured cleared and is whitened.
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

            // 0.5 is the height CompPCB lifts a mirrored block to, so a raised block is always
            // shown white.
            if (block.transform.position.y == 0.5f)
            {
                block.GetComponent<Renderer>().material.color = Color.white;
            }
        }
        if(PlayA != null)
        {
            if(PlayB != null)
            {
                if (PlayAPosition != PlayA.transform.position)
                {

                    PlayAPosition = PlayA.transform.position;
                    RaycastHit hit;
                    // The ray goes down from the player's centre and takes the first collider
                    // below, normally the block the player stands on.
                    if (Physics.Raycast(PlayAPosition, Vector3.down, out hit))
                    {
                        GameObject hitBlock = hit.transform.gameObject;
                        if (hitBlock != null && hitBlock.CompareTag("Block"))
                        {
                            hitBlock.GetComponent<Renderer>().material.color = Color.red;
                        }
                    }
                }
                if (PlayBPosition != PlayB.transform.position)
                {
                    PlayBPosition = PlayB.transform.position;
                    RaycastHit hit;
                    if (Physics.Raycast(PlayBPosition, Vector3.down, out hit))
                    {
                        GameObject hitBlock = hit.transform.gameObject;
                        if (hitBlock != null && hitBlock.CompareTag("Block"))
                        {
                            hitBlock.GetComponent<Renderer>().material.color = Color.blue;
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
        // Both flags are read every frame, so a player leaving Finish clears its flag, but the
        // panel stays up because of isPlay.
        bool isAPlayerReady = playerControllerA.hasArrivated;
        bool isBPlayerReady = playerControllerB.hasArrivated;
        if (isAPlayerReady || isBPlayerReady)
        {
            // isPlay latches after the first win, so the text and the panel are set only once.
            if (!isPlay)
            {
                // 启用 GameOverUI
                if (isAPlayerReady)
                {
                    WinPlayer.text = "Player A胜利！";
                }
                else if (isBPlayerReady)
                {
                    WinPlayer.text = "Player B胜利！";
                }
                EndPanel.SetActive(true);
                isPlay = true;
                
            }
        }
        
    }

}
