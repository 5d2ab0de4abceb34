/*
 * Moves one player across a grid of tiles in one-unit steps, driven by the W, A, S and D keys, and
 * turns landing on certain tiles into block movement. Update eases the Rigidbody toward targetPos.
 * Each accepted step shifts targetPos by one unit, updates the x/y readout and restarts restTimer,
 * so steps are at least restTime apart. A short raycast in the step direction decides between
 * stepping and PlayWarning. Collisions search the blocks array held by CompGC for a partner block,
 * and hasArrivated is set while this body touches a Finish-tagged collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CompPlayAController : MonoBehaviour
{
    private Rigidbody rb;
    /// <summary>
    /// Grid cell the body is pulled toward; only MoveAndPlaySound changes it, by one unit along
    /// world x or z per step.
    /// </summary>
    public Vector3 targetPos = new Vector3(3.5f, 0, -4.5f);
    /// <summary>
    /// Factor for the per-frame Lerp: at 60 frames per second 4 × 1/60 ≈ 0.067, so each frame
    /// closes about 6.7 % of the remaining gap.
    /// </summary>
    public float smoothing = 4f;
    /// <summary>
    /// Seconds since the last step or warning; both reset it to zero.
    /// </summary>
    public float restTimer;
    public float restTime = 0.5f;
    public float jumpForce = 5f; // 跳跃力度
    /// <summary>
    /// True while in contact with a Finish-tagged collider; set on enter and cleared on exit.
    /// </summary>
    public bool hasArrivated;
    private CompGC gameController;

    public AudioClip walkSound;
    public AudioClip warnningSound;
    public AudioClip JumpSound;
    public AudioClip WinSound;
    private AudioSource audioSource;

    public Image imageError;

    public TextMeshProUGUI positionText;
    /// <summary>
    /// Readout counter, seeded in Start from world z.
    /// </summary>
    private float x;

    /// <summary>
    /// Readout counter, seeded in Start from world x and printed after the "Y:" label.
    /// </summary>
    private float y;

    void Start()
    {
        x = transform.position.z;
        y = transform.position.x;
        rb = GetComponent<Rigidbody>();
        // Frozen rotation keeps collisions and the jump impulse from tipping the body over.
        rb.freezeRotation = true;
        // Looked up once; OnCollisionEnter relies on its blocks array.
        gameController = FindObjectOfType<CompGC>();
        audioSource = GetComponent<AudioSource>();

        imageError.enabled = false; // 初始状态下禁用图片组件
    }

    /// <summary>
    /// Sinks a block by 0.5 over about one second. Each frame lerps from the block's current
    /// height, not its starting height, so the fall is quick at first and then slows. Once elapsed
    /// reaches duration the factor is 1 and the block lands exactly on targetY, e.g. -0.5 to -1.
    /// </summary>
    private IEnumerator LowerBlock(GameObject block)
    {
        float targetY = block.transform.position.y - 0.5f;
        float duration = 1f; // 下降的持续时间
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float newY = Mathf.Lerp(block.transform.position.y, targetY, elapsed / duration);
            Vector3 newPosition = new Vector3(block.transform.position.x, newY, block.transform.position.z);
            block.transform.position = newPosition;
            yield return null;
        }
    }

    /// <summary>
    /// Waits five seconds, then restores the block's height to originalY, keeping whatever x and z
    /// it has at that moment.
    /// </summary>
    private IEnumerator RecoverBlock(GameObject block, float originalY)
    {
        yield return new WaitForSeconds(5f); // 5 seconds delay
        block.transform.position = new Vector3(block.transform.position.x,originalY, block.transform.position.z);
    }


    public void PlayWarning()
    {
        PlaySound(warnningSound);
        imageError.enabled = true;
        // A refused step starts the rest delay too, so a held key warns once per restTime.
        restTimer = 0f;
        Invoke("HideImageError", 1f);
    }

    void HideImageError()
    {
        imageError.enabled = false;
    }

    /// <summary>
    /// Clearing canChange marks a block as stood on until OnCollisionExit sets it back.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            Block block = collision.gameObject.GetComponent<Block>();
            block.canChange = false;
            // The float comparison is exact, so only a block resting at -0.5 qualifies; one still
            // sinking through LowerBlock does not.
            if (collision.gameObject.transform.position.y == -0.5f)
            {
                StartCoroutine(LowerBlock(collision.gameObject));
                // The partner cell mirrors the block across z = 0: a block at (2, -0.5, 3) pairs
                // with the block at x = 2, z = -3, whatever its height.
                Vector3 targetBlockPosition = new Vector3(collision.transform.position.x, collision.transform.position.y,
                    -collision.transform.position.z);
                foreach (GameObject otherBlock in gameController.blocks)
                {
                    if (otherBlock.transform.position.x == targetBlockPosition.x &&
                        otherBlock.transform.position.z == targetBlockPosition.z)
                    {
                        Block otherBlocker = otherBlock.GetComponent<Block>();
                        // Nothing moves if the block is flagged hasRisen, the partner is already
                        // below -1, or the partner's canMove is false; the first block matching x
                        // and z ends the search either way.
                        if (block.hasRisen || otherBlock.transform.position.y < -1 || otherBlocker.canMove == false)
                        {
                            break;
                        }

                        // The partner drops to y = -1 now, and RecoverBlock puts it back at this
                        // height five seconds later.
                        float originalY = otherBlock.transform.position.y;
                        otherBlock.transform.position = new Vector3(otherBlock.transform.position.x, -1f,
                            otherBlock.transform.position.z);
                        block.hasRisen = true;

                        StartCoroutine(RecoverBlock(otherBlock, originalY));
                        // hasRisen is cleared in the same call, so the flag does not stop this
                        // block from triggering again on a later landing.
                        block.hasRisen = false;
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

    /// <summary>
    /// Leaving a block makes it recolourable again and resets it to white; leaving Finish clears
    /// the arrival flag.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            collision.gameObject.GetComponent<Block>().canChange = true;
            collision.gameObject.GetComponent<Renderer>().material.color = Color.white; // 设置颜色为白色
        }

        if (collision.gameObject.CompareTag("Finish"))
        {
            hasArrivated = false;
        }
    }

    /// <summary>
    /// All clips share one source, so a new sound cuts off whatever this source was playing.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }


    void Update()
    {
        // Refreshed every frame, even while the rest delay blocks movement.
        positionText.text = "X: "+ x.ToString() + "\n" +  " Y: " + y.ToString();
        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            // LeftAlt jumps at any time, because this check runs before the rest-delay return.
            rb.AddForce(new Vector3(0f, jumpForce, 0f), ForceMode.Impulse);
            PlaySound(JumpSound);
        }

        // The body keeps easing toward targetPos every frame, also during the rest delay.
        rb.MovePosition(Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime));

        restTimer += Time.deltaTime;

        // Movement input is ignored until restTime (0.5 s) passes since the last step or warning.
        if (restTimer < restTime)
        {
            return;
        }

        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // Horizontal input cancels vertical input so a diagonal press becomes a pure sideways step.
        if (horizontal != 0)
        {
            vertical = 0;
        }

        // The WASD checks only decide whether this player reacts. The direction comes from the
        // shared Horizontal and Vertical axes, so every branch below computes the same ray.
        if (horizontal != 0 || vertical != 0)
        {
            if (Input.GetKey(KeyCode.W))
            {
                RaycastHit hit;
                // The step direction is (-vertical, 0, horizontal): D gives horizontal 1 and moves
                // +z, W gives vertical 1 and moves -x. A hit within one unit goes to
                // CheckBoundary; an empty path steps at once.
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    MoveAndPlaySound(vertical, horizontal);
                }
            }



            else if (Input.GetKey(KeyCode.S))
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    MoveAndPlaySound(vertical, horizontal);
                }

            }

            else if (Input.GetKey(KeyCode.A))
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    MoveAndPlaySound(vertical, horizontal);
                }
            }


            else if (Input.GetKey(KeyCode.D))
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    MoveAndPlaySound(vertical, horizontal);
                }
            }

            // Refuses the step when the hit object's centre is above y = 0 or it is tagged
            // Boundary; any other hit, such as a lowered tile, lets the step go ahead.
            void CheckBoundary(float horizontal, float vertical, RaycastHit hit)
            {
                if (hit.transform.position.y > 0.0f || hit.transform.CompareTag("Boundary"))
                {
                    Debug.Log("行走方向有障碍物");
                    PlayWarning();
                    return;
                }
                else
                {
                    MoveAndPlaySound(vertical, horizontal);
                }
            }

            void MoveAndPlaySound(float vertical, float horizontal)
            {
                // Example: D pressed gives horizontal 1 and vertical 0, so targetPos gains (0, 0,
                // 1) and x grows by 1.
                targetPos += new Vector3(-vertical, 0, horizontal);
                // The counters follow the step: x with world z, y with world x.
                x += horizontal;
                y -= vertical;
                PlaySound(walkSound);
                restTimer = 0f;
            }
        }
    }
}
