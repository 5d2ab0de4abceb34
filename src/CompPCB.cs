/*
 * Moves player B one grid step at a time with the arrow keys. Input is read only after restTime
 * has passed since the last step or warning. A ray cast in the step direction, or from the block
 * below toward the next block when that first ray hits nothing, finds the target cell. The step is
 * accepted only if that block is black (or Finish) and no higher than -0.5; otherwise a sound and
 * an error image warn. An accepted step shifts targetPos, which the Rigidbody chases every frame.
 * Landing on a block at -0.5 sinks it and may raise the block at the mirrored z for five seconds,
 * and touching Finish sets hasArrivated for CompGC.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI; // 如果使用UI Image
public class CompPCB : MonoBehaviour
{
    /// <summary>
    /// This is the cell the Rigidbody is pulled toward; each accepted step adds one unit on x or z.
    /// </summary>
    public Vector3 targetPos = new Vector3(3.5f, 0, -4.5f); // 目标位置
    /// <summary>
    /// Each frame, B covers smoothing × deltaTime of the remaining distance; for example, 4 × 0.016
    /// = 0.064.
    /// </summary>
    public float smoothing = 4f; // 平滑因子，数值越大移动越快
    private CompGC gameController;
    Rigidbody rb;
    /// <summary>
    /// Counts time since the last step or warning, and Update ignores movement input until it
    /// reaches restTime.
    /// </summary>
    public float restTimer;
    public float restTime = 0.5f;
    public float jumpForce = 5f;
    /// <summary>
    /// CompGC polls this flag every frame to declare B the winner; it is cleared again when B
    /// leaves the Finish object.
    /// </summary>
    public bool hasArrivated = false;







    //音效
    public AudioClip walkSound;
    public AudioClip warnningSound;
    public AudioClip JumpSound;
    public AudioClip winSound;  // 胜利音效
    private AudioSource audioSource;

    //UI提示实现
    public Image imageError;
    public TextMeshProUGUI positionText;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true; //冻结玩家的物理旋转
        audioSource = GetComponent<AudioSource>();//初始化音源
        gameController = FindObjectOfType<CompGC>();
        imageError.enabled = false;//初始隐藏图片
    }
    public void PlayWarning()
    {
        PlaySound(warnningSound);
        imageError.enabled = true;//显示图片
        // A refused step starts the rest delay too, so a held key warns once per restTime.
        restTimer = 0;
        // Each warning schedules its own hide after one second, so an earlier call can hide an
        // image shown by a later warning.
        Invoke("HideImage", 1f);//1秒后隐藏图片
    }
    /// <summary>
    /// After five seconds, the block's y is set back to the value captured before it was raised,
    /// whatever the block's y is at that moment.
    /// </summary>
    IEnumerator RecoverBlock(GameObject block, float originalY)
    {
        yield return new WaitForSeconds(5);
        block.transform.position = new Vector3(block.transform.position.x, originalY, block.transform.position.z);
    }
    void HideImage()
    {
        imageError.enabled = false;
    }



    //异步的携程下沉
    IEnumerator LowerBlock(GameObject block)
    {
        // 指定目标位置
        float targetY = block.transform.position.y - 0.5f;
        // The block sinks by 0.5 from the height it had when the coroutine started; for example,
        // -0.5 goes to -1.0.
        float duration = 1f;  // 下沉持续时间
        float elapsed = 0f;   // 已经过的时间

        // 平滑下沉
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Lerp starts from the block's current y each frame, so the block eases in faster than
            // linear; Mathf.Lerp clamps t to 1, so the final frame lands on targetY.
            float newY = Mathf.Lerp(block.transform.position.y, targetY, elapsed / duration);  // 线性插值
            Vector3 newPosition = new Vector3(block.transform.position.x, newY, block.transform.position.z);
            block.transform.position = newPosition;

            // 等待下一帧继续
            yield return null;
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            Block block = collision.gameObject.GetComponent<Block>();
            // While B stands on the block, canChange stays false, so CompGC leaves this block's
            // colour alone; OnCollisionExit restores it.
            block.canChange = false;

            // Only blocks at exactly -0.5 act as triggers, and sinking them to -1.0 moves them out
            // of this range.
            if (collision.gameObject.transform.position.y == -0.5f)
            {
                StartCoroutine(LowerBlock(collision.gameObject));

                //触发机关
                Vector3 targetBlockPosition = new Vector3(collision.transform.position.x, collision.transform.position.y, -collision.transform.position.z);
                foreach (GameObject otherBlock in gameController.blocks)
                {
                    // The first block at that x and z, at any height, ends the search whether or
                    // not it is raised.
                    if (otherBlock.transform.position.x == targetBlockPosition.x && otherBlock.transform.position.z == targetBlockPosition.z)
                    {
                        //如果车下方（对应平面块）的高出该车所属方块[遮挡了该平面块]
                        Block otherBlocker = otherBlock.GetComponent<Block>();
                        // Raising requires the mirrored block to be below 0.5 and free of any
                        // player above it, according to Block's upward ray.
                        if (!block.hasRisen && otherBlock.transform.position.y < 0.5f && otherBlocker.canMove)//如果本次碰撞还没触发机关，且对应平面不处于高出状态
                        {
                          

                            float originalY = otherBlock.transform.position.y;
                            // Raising the block to 0.5 makes CompGC paint it white and makes
                            // CheckBoundary treat it as an obstacle, because its y is above 0.
                            otherBlock.transform.position = new Vector3(otherBlock.transform.position.x, 0.5f, otherBlock.transform.position.z);
                            block.hasRisen = true;
                            StartCoroutine(RecoverBlock(otherBlock, originalY));
                            block.hasRisen = false;

                            break;
                        }
                        break;
                    }
                }



            }
        }
        // Finish sets the win flag that CompGC reads; the sound is assigned and played directly,
        // the same way PlaySound does it.
        if (collision.gameObject.CompareTag("Finish"))
        {
            audioSource.clip = winSound;
            audioSource.Play();  // 播放音效
            hasArrivated = true;
            Debug.Log("胜利");
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            Block block = collision.gameObject.GetComponent<Block>();
            block.canChange = true;
            // Stepping off a block always repaints it white, which erases any tint CompGC gave it.
            collision.gameObject.GetComponent<Renderer>().material.color = Color.white;
        }
        if (collision.gameObject.CompareTag("Finish"))
        {
            hasArrivated = false;
        }


    }
    void PlaySound(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    void Update()
    {
       
        //UI实现
        positionText.text = "X:"+transform.position.x.ToString()+"\n Z:" +transform.position.z.ToString();

        //跳跃实现
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            // Jump is handled before the rest gate, so RightShift works between steps as well as
            // after them.
            rb.AddForce(new Vector3(0, jumpForce, 0), ForceMode.Impulse);
            PlaySound(JumpSound);  // 播放跳跃音效

        }
        // MovePosition toward targetPos runs every frame, which closes the gap to the target cell
        // exponentially rather than at a fixed speed.
        rb.MovePosition(Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime));
        // The direction ray hit something: anything higher than y 0, or anything tagged Boundary,
        // blocks the step and triggers a warning.
        void CheckBoundary(float hor, float ver,RaycastHit hit)
        {
            // 检查是否碰到边界
            if (hit.transform.position.y>0 || hit.transform.CompareTag("Boundary"))
            {
                Debug.Log("行走方向有障碍物");
                PlayWarning();
                return; // 停止后续逻辑
            }
            // A Finish object is accepted whatever its colour; any other hit must be exactly
            // black.
            if (hit.transform.GetComponent<Renderer>().material.color == Color.black || hit.transform.CompareTag("Finish"))
            {
                MoveAndPlaySound(ver, hor, hit.transform.position.y);
            }
            else
            {
                Debug.Log("行走方向的方块材质不是黑色");
                PlayWarning();

            }
        }
        void MoveAndPlaySound(float ver,float hor, float y)
        {
            // Targets higher than -0.5 are refused, so raised blocks, and any block at 0 or
            // higher, cannot be entered.
            if (y > -0.5f)
            {
                Debug.Log("高度太高无法行进");
                PlayWarning();
                return;
            }                    
            // Vertical +1 moves toward -x and Horizontal +1 toward +z; for example, hor = 1 adds
            // (0, 0, 1) to targetPos.
            targetPos += new Vector3(-ver, 0f, hor); // 平滑移动
            PlaySound(walkSound); // 播放行走音效
            // Resetting the timer here is what enforces the restTime gap between steps.
            restTimer = 0;


        }
        restTimer += Time.deltaTime;
        // With restTime 0.5, input is ignored for half a second after each step or warning.
        if (restTimer < restTime)//平滑移动，保证每次移动完成后才能输入
        {
            
            return;
        }
        // GetAxisRaw returns -1, 0 or 1 without smoothing, which gives whole-unit steps.
        float hor = Input.GetAxisRaw("Horizontal");
        float ver = Input.GetAxisRaw("Vertical");
        // Any horizontal input cancels vertical, so a step never goes diagonally.
        if (hor != 0f)
        {
            ver = 0f;
        }
        if (hor != 0f || ver != 0f)
        {
            // Input moves B only while an arrow key is held, so other keys bound to these axes do
            // nothing on their own.
            if (Input.GetKey(KeyCode.UpArrow))//后周
            {
                RaycastHit hit;
                // 检查前方物体或者墙体（假设碰到墙体有"Boundary"标签）
                if (Physics.Raycast(transform.position, new Vector3(-ver, 0, hor), out hit, 1f))
                {
                    CheckBoundary(hor, ver,hit);
                }
                else
                {
                    RaycastHit hit2;
                    // Nothing was level with B, so the block under B becomes the origin for a
                    // second ray that finds the next block.
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        // The fallback ray takes the step's direction and reaches only the next
                        // block, regardless of board rotation.
                        if (Physics.Raycast(originPosition, new Vector3(-ver, 0, hor), out hit3, 1f))
                        {
                            // This path checks only colour and height; it does not run the
                            // Boundary or Finish tests that CheckBoundary uses.
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(ver, hor, hit3.transform.position.y);
                            }
                            else
                            {
                                Debug.Log("行走方向的方块材质不是黑色");
                                PlayWarning();

                            }
                        }
                    }
                }
            }
            else if (Input.GetKey(KeyCode.DownArrow))//前左
            {
                // The steps are the same as in the UpArrow branch; the direction still comes from
                // the axes, not from which key is held.
                RaycastHit hit;
                // 检查前方物体或者墙体（假设碰到墙体有"Boundary"标签）
                if (Physics.Raycast(transform.position, new Vector3(-ver, 0, hor), out hit, 1f))
                {
                    CheckBoundary(hor, ver, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-ver, 0, hor), out hit3, 1f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(ver, hor, hit3.transform.position.y);
                            }
                            else
                            {
                                Debug.Log("行走方向的方块材质不是黑色");
                                PlayWarning();

                            }
                        }
                    }
                }
            }
            else if (Input.GetKey(KeyCode.LeftArrow))//前右
            {
                // The steps are the same as in the UpArrow branch; only the held key that gates it
                // differs.
                RaycastHit hit;
                // 检查前方物体或者墙体（假设碰到墙体有"Boundary"标签）
                if (Physics.Raycast(transform.position, new Vector3(-ver, 0, hor), out hit, 1f))
                {
                    CheckBoundary(hor, ver, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-ver, 0, hor), out hit3, 1f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(ver, hor, hit3.transform.position.y);
                            }
                            else
                            {
                                Debug.Log("行走方向的方块材质不是黑色");
                                PlayWarning();

                            }
                        }
                    }
                }
            }
            else if (Input.GetKey(KeyCode.RightArrow))//后右
            {
                // The steps are the same as in the UpArrow branch; only the held key that gates it
                // differs.
                RaycastHit hit;
                // 检查前方物体或者墙体（假设碰到墙体有"Boundary"标签）
                if (Physics.Raycast(transform.position, new Vector3(-ver, 0, hor), out hit, 1f))
                {
                    CheckBoundary(hor, ver, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-ver, 0, hor), out hit3, 1f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(ver, hor, hit3.transform.position.y);
                            }
                            else
                            {
                                Debug.Log("行走方向的方块材质不是黑色");
                                PlayWarning();

                            }
                        }
                    }
                }
            }
        }


    }
}
