/*
 * Moves the player one grid unit per step. Update eases the rigidbody toward targetPos every
 * frame. Once restTime has passed since the last step or warning, it turns one held axis into a
 * unit step, raycasting it first so that raised or Boundary-tagged obstacles give a warning
 * instead. Colliding with a Block at y -0.5 sinks it by half a unit and lifts its mirror block
 * across z = 0 to y 0.5. Touching Finish sets hasArrivated until the player leaves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerControllerA : MonoBehaviour
{
    private Rigidbody rb;
    /// <summary>
    /// Seconds since the last step or warning; input is ignored while it is below restTime.
    /// </summary>
    public float restTimer;
    /// <summary>
    /// Grid position the body eases toward; each accepted step adds one unit to it.
    /// </summary>
    public Vector3 targetPos = new Vector3(3.5f, 0f, -4.5f);
    public float smoothing = 4f;
    public float restTime = 0.5f;
    public float jumpForce = 5f;
    public bool hasArrivated;
    private GameController gameController;
    public AudioClip walkSound;
    public AudioClip warnningSound;
    public AudioClip JumpSound;
    public AudioClip WinSound;
    private AudioSource audioSource;
    public Image imageError;
    public TextMeshProUGUI positionText;
    private float x;
    private float y;

    void Start()
    {
        x = transform.position.z;
        y = transform.position.x;
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        gameController = FindObjectOfType<GameController>();
        audioSource = GetComponent<AudioSource>();
        imageError.enabled = false;
    }

    IEnumerator LowerBlock(GameObject block)
    {
        // The target is fixed from the starting height, and each frame lerps from the current
        // height by elapsed/duration. The block therefore moves fast at first and sits exactly on
        // the target after one second, since Mathf.Lerp clamps t at 1; from -0.5 it ends at -1.0.
        float targetY = block.transform.position.y - 0.5f;
        float duration = 1f;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float newY = Mathf.Lerp(block.transform.position.y,
            targetY, elapsed / duration);
            Vector3 newPos = new Vector3(block.transform.position.x, newY, block.transform.position.z);
            block.transform.position = newPos;
            yield return null;
        }
    }

    public void PlayWarning()
    {
        PlaySound(warnningSound);
        imageError.enabled = true;
        // A refused step starts the rest delay too, so a held key warns once per restTime.
        restTimer = 0f;
        // Invoke uses scaled time, so under a timeScale of 0 the image stays up until play
        // resumes.
        Invoke("HideImageError", 1f);
    }
    private void HideImageError()
    {
        imageError.enabled = false; //隐藏图像
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            //降下block
            Block blockScript = collision.gameObject.GetComponent<Block>();
            // Any Block touched is marked unchangeable until OnCollisionExit resets it, whatever
            // its height.
            blockScript.canChange = false;
            // Exact float match: only a block at precisely -0.5 sinks and can lift its mirror.
            if (collision.gameObject.transform.position.y == -0.5f)
            {

                StartCoroutine(LowerBlock(collision.gameObject));




                //升起相对block
                Vector3 targetOppPos = new Vector3(collision.transform.position.x,
                collision.transform.position.y,
                -collision.transform.position.z);
                // Looks for the block with the same x and negated z, e.g. a hit at (2, -0.5, 3)
                // matches one at x 2, z -3; the loop ends at the first match.
                foreach (GameObject blockOpp in gameController.blocks)
                {
                    if (blockOpp.transform.position.x == targetOppPos.x &&
                    blockOpp.transform.position.z == targetOppPos.z)
                    {
                        Block blockOppScript = blockOpp.GetComponent<Block>();
                        // No lift happens if this block already raised its mirror once, if the
                        // mirror already stands at 0.5, or if its canMove is false. The lift is
                        // instant, unlike the lowering.
                        if (blockScript.hasRisen || blockOpp.transform.position.y == 0.5 ||!blockOppScript.canMove)
                        {
                            break;
                        }
                        Vector3 newOppPos = new Vector3(blockOpp.transform.position.x, 0.5f, blockOpp.transform.position.z);
                        blockOpp.transform.position =newOppPos;

                        blockScript.hasRisen = true;
                        break;
                    }
                }
            }
        }
        if (collision.gameObject.CompareTag("Finish"))
        {
            PlaySound(WinSound);
            hasArrivated = true;
            Debug.Log("胜利");
        }
    }
    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.CompareTag("Block"))
        {
            collision.gameObject.GetComponent<Block>().canChange = true;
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
        positionText.text = "X: " + x.ToString() + "\n Y: " + y.ToString();

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // Read before the rest-timer gate, so jumping works between steps and on every press.
            rb.AddForce(new Vector3(0, jumpForce, 0), ForceMode.Impulse);
            PlaySound(JumpSound);
        }

        //添加平滑到目标位置逻辑
        rb.MovePosition(Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime));
        //添加时间计时
        restTimer += Time.deltaTime;
        // The easing above covers smoothing * deltaTime of the remaining gap each frame, about 7%
        // at 60 fps with smoothing 4. Before restTime has passed, the method stops here without
        // reading input.
        if (restTimer < restTime)
            return;

        //添加移动逻辑
        //1.获得输入系统的水平与垂直轴向
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");
        //1.1 解决两个输入不同时存在的情况
        if (h > 0)
        {
            // A positive horizontal axis clears the vertical, and any vertical input clears a
            // negative horizontal, so a step never goes diagonally.
            v = 0f;
        }
        if (v != 0)
        {
            h = 0f;
        }
        // A step also needs W, S, A or D held; the four branches are identical and use the same
        // direction vector.
        if (h != 0 || v != 0)
        {
            //2.通过输入按键分别找到目标位置
            //2.1 向前出发
            if (Input.GetKey(KeyCode.W))
            {
                RaycastHit hitGo;
                // Probes one unit along (-v, 0, h): horizontal steps run along world z, vertical
                // steps along negative world x.
                if (Physics.Raycast(transform.position, new Vector3(-v, 0, h), out hitGo, 1f))
                {
                    CheckBoundary(h, v, hitGo);
                }
                else
                {
                    MoveAndPlaySound(v, h);
                }
            }
            //2.2 向后出发
            else if (Input.GetKey(KeyCode.S))
            {
                RaycastHit hitBack;
                if (Physics.Raycast(transform.position, new Vector3(-v, 0, h), out hitBack, 1f))
                {
                    CheckBoundary(h, v, hitBack);
                }
                else
                {

                    MoveAndPlaySound(v, h);
                }
            }
            //2.3 往左出发
            else if (Input.GetKey(KeyCode.A))
            {
                RaycastHit hitLeft;
                if (Physics.Raycast(transform.position, new Vector3(-v, 0, h), out hitLeft, 1f))
                {
                    CheckBoundary(h, v, hitLeft);
                }
                else
                {
                    MoveAndPlaySound(v, h);
                }
            }
            //2.4 往右出发
            else if (Input.GetKey(KeyCode.D))
            {
                RaycastHit hitRight;
                if (Physics.Raycast(transform.position, new Vector3(-v, 0, h), out hitRight, 1f))
                {
                    CheckBoundary(h, v, hitRight);
                }
                else
                {
                    MoveAndPlaySound(v, h);
                }
            }
        }

        void CheckBoundary(float h, float v, RaycastHit hit)
        {
            // Only hit objects above y 0 or tagged Boundary block the step; anything at or below y
            // 0 is walked onto.
            if (hit.transform.position.y > 0f || hit.transform.CompareTag("Boundary"))
            {
                Debug.Log("行走方向有障碍物");
                    PlayWarning();
                return;
            }
            // CheckBoundary takes (h, v) but MoveAndPlaySound takes (v, h); callers pass the
            // values in that order.
            MoveAndPlaySound(v, h);
        }

        void MoveAndPlaySound(float v, float h)
        {
            targetPos += new Vector3(-v, 0, h);
            // The readout follows the step: x with world z, y with world x.
            x += h;
            y -= v;
            PlaySound(walkSound);
            // Restarting the timer keeps steps at least restTime apart.
            restTimer = 0f;
        }



    }


}
