/*
 * Holds per-block state that the two controllers read and write. Each frame, a ray cast straight
 * up from the block decides whether a Player-tagged object is above it, and clears canChange and
 * canMove while one is. Collisions with the objects named Squid and LittleGhost_LP set isAMove and
 * isBMove. The block repaints itself white when nothing is above it, or when it sits at y 0 or
 * higher, unless CompGC has set hasObscured.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    GameObject child;
    Material material; // 方块的材质对象
    public bool hasRisen;
    /// <summary>
    /// Set by CompGC while a higher block stands just behind this one in -z; while set, the white
    /// resets in Update are skipped.
    /// </summary>
    public bool hasObscured;
    public bool canChange = true; //判断方块为白色还是黑色
    public bool canMove = true; //判断方块是否是最顶层的黑色方块
    public bool isAMove = false;//判断方块里的object是否为玩家A
    public bool isBMove = false; //判断方块里的object是否为玩家B
    void Start()
    {
        // 获取方块下的子对象（方块外部）
        child = transform.GetChild(0).gameObject;
        material = child.GetComponent<Renderer>().material; // 获取子对象的渲染器和材质
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Squid")
        {
            isAMove = true;
        }
        if (collision.gameObject.name == "LittleGhost_LP")
        {
            isBMove = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "Squid")
        {
            isAMove = false;
        }
        if (collision.gameObject.name == "LittleGhost_LP")
        {
            isBMove = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // The ray has no length limit, so any collider anywhere above counts; if the first one hit
        // is not Player-tagged, the block stays changeable.
        if (Physics.Raycast(transform.position, Vector3.up, out hit))
        {
            if (hit.collider.CompareTag("Player")) 
            {
                canChange = false;
                canMove = false;
            }
            else
            {
                canChange = true;
                canMove = true;
            }
        }
        else
        {
            canChange = true;
            canMove = true;
            if(!hasObscured)
            {
                GetComponent<Renderer>().material.color = Color.white;
            }
        }
        // A block at y 0 or higher is repainted white every frame unless obscured, which can
        // override the black, red or blue that other scripts paint on it.
        if (transform.position.y >= 0f)
        {
            if (!hasObscured)
            {
                GetComponent<Renderer>().material.color = Color.white;
            }

        }
    }

}
