/*
 * Moves the second player across the tile grid in one-unit steps driven by the arrow keys, with
 * stricter rules than the WASD player. A step is accepted only onto a tile whose material colour
 * is black, and never onto one centred above y = -0.5. Update eases the Rigidbody toward targetPos
 * and, once restTimer reaches restTime, casts rays to judge the next tile. Accepted steps go
 * through MoveAndPlaySound and refused ones through PlayWarning; both restart restTimer.
 * GameController paints shaded tiles black, so this player can walk only into those cells.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Cell the body is pulled toward; changed only by MoveAndPlaySound, one unit per accepted
    /// step.
    /// </summary>
    public Vector3 targetPos = new Vector3(3.5f, 0, -4.5f);
    public float smoothing = 4f;
    /// <summary>
    /// Seconds since the last accepted step or warning.
    /// </summary>
    public float restTimer;

    public float restTime = 0.5f;
    public float jumpForce = 5f; // jump strength
    /// <summary>
    /// True only while touching a Finish collider; GameController opens the end panel only when
    /// this flag and PlayerControllerA's are both true.
    /// </summary>
    public bool hasArrivated;

    public AudioClip walkSound;
    public AudioClip warnningSound;
    public AudioClip JumpSound;
    public AudioClip winSound;
    private AudioSource audioSource;

    private GameController gameController;
    private Rigidbody rb;
    public Image imageError; // 图片的引用

    public TextMeshProUGUI positonText;

    /// <summary>
    /// Readout counter, seeded in Start from world z.
    /// </summary>
    private float x;

    /// <summary>
    /// Readout counter, seeded from world x and printed after the "Z:" label.
    /// </summary>
    private float y;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        audioSource = GetComponent<AudioSource>();
        // Looked up once so OnCollisionEnter can search its blocks array.
        gameController = FindObjectOfType<GameController>();

        imageError.enabled = false; // 初始状态下禁用图片组件
        x = transform.position.z;
        y = transform.position.x;
    }

    public void PlayWarning()
    {
        PlaySound(warnningSound);
        imageError.enabled = true;
        // A refused step starts the rest delay too, so a held key warns once per restTime.
        restTimer = 0f;
        // Each warning schedules its own hide, so the image can vanish one second after the first
        // of several quick warnings.
        Invoke("HideImage", 1f);
    }

    void HideImage()
    {
        imageError.enabled = false;
    }

    /// <summary>
    /// Sinks a block 0.5 below its height at start, over about one second. Lerping from the current
    /// height each frame makes the motion ease out, and it ends exactly on target once elapsed
    /// reaches one second, e.g. -0.5 to -1.
    /// </summary>
    private IEnumerator LowerBlock(GameObject block)
    {
        float targetY = block.transform.position.y - 0.5f;
        float duration = 1f;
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
    /// Clearing canChange stops GameController's per-frame pass from recolouring this tile, so any
    /// tint painted under the player stays until OnCollisionExit.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            Block block = collision.gameObject.GetComponent<Block>();
            block.canChange = false;
            // Exact float test: only a tile resting at -0.5 triggers; one still sinking does not.
            if (collision.gameObject.transform.position.y == -0.5f)
            {
                StartCoroutine(LowerBlock(collision.gameObject));
                // The partner cell mirrors across z = 0, e.g. a tile at (1, -0.5, 2) pairs with x
                // = 1, z = -2.
                Vector3 targetBlockPosition = new Vector3(collision.transform.position.x, collision.transform.position.y,
                    -collision.transform.position.z);
                foreach (GameObject otherBlock in gameController.blocks)
                {
                    if (otherBlock.transform.position.x == targetBlockPosition.x &&
                        otherBlock.transform.position.z == targetBlockPosition.z)
                    {
                        Block otherBlocker = otherBlock.GetComponent<Block>();
                        // The partner must sit exactly at 0.5 and allow movement, and this tile
                        // must not have risen before; the first x/z match ends the loop whether or
                        // not it moved.
                        if (block.hasRisen || otherBlock.transform.position.y != 0.5f || otherBlocker.canMove == false)
                        {
                            break;
                        }
                        // Example: 0.5 - 1.5 = -1, the same height LowerBlock leaves this tile at.
                        // Nothing in this class clears hasRisen, so this tile triggers the drop at
                        // most once.
                        otherBlock.transform.position = new Vector3(otherBlock.transform.position.x,
                            otherBlock.transform.position.y - 1.5f, otherBlock.transform.position.z);
                        block.hasRisen = true;
                        break;
                    }
                }
            }
        }

        if (collision.gameObject.CompareTag("Finish"))
        {
            audioSource.clip = winSound;
            audioSource.Play();
            hasArrivated = true;
            Debug.Log("胜利");
        }
    }

    /// <summary>
    /// Leaving a tile makes it recolourable and whitens it; GameController repaints it black on a
    /// later frame if a higher block still shades it.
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
    /// Reusing one source means a new clip cuts off the previous one, e.g. a warning stops the walk
    /// sound.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }


    // Update is called once per frame
    void Update()
    {
        positonText.text = "X: "+ x.ToString() + "\n" +  " Z: " + this.y.ToString();
        // RightAlt jumps regardless of the rest delay, because this check comes before the early
        // return.
        if (Input.GetKeyDown(KeyCode.RightAlt))
        {
            rb.AddForce(new Vector3(0f, jumpForce, 0f), ForceMode.Impulse);
            PlaySound(JumpSound);
        }

        // At 60 frames per second, about 4/60 ≈ 6.7 % of the remaining gap is covered each frame,
        // also during the rest delay.
        rb.MovePosition(Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime));

        restTimer += Time.deltaTime;

        if (restTimer < restTime)
        {
            return;
        }
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // Any horizontal input clears the vertical, so a step never goes diagonally.
        if (horizontal != 0)
        {
            vertical = 0;
        }


        if (horizontal != 0 || vertical != 0)
        {
            // The arrow-key checks only pick this player. Direction still comes from the shared
            // axes, so every branch casts along (-vertical, 0, horizontal): Up moves -x, Right
            // moves +z.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                RaycastHit hit;
                // A hit within one unit ahead goes to CheckBoundary for the height, tag and colour
                // tests.
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    // When nothing is directly ahead, the tile under the player is found and a
                    // second ray from its centre checks the next tile in that direction, and only
                    // that one.
                    RaycastHit hit2;
                    // The down ray has no length limit, and the centre of the object it hits, not
                    // the hit point, becomes the origin of the next ray. If either ray misses, the
                    // key press is ignored with no warning.
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-vertical, 0f, horizontal), out hit3, 1.0f))
                        {
                            // Only a tile whose material colour equals pure black passes; white
                            // tiles and tiles tinted red or blue are refused.
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                // The tile's height is passed on, and MoveAndPlaySound still
                                // refuses a tile above -0.5.
                                MoveAndPlaySound(vertical, horizontal, hit3.transform.position.y);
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


            else if (Input.GetKey(KeyCode.DownArrow))
            {
                // Same three-ray test as the Up branch, for the Down key.
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-vertical, 0f, horizontal), out hit3, 1.0f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(vertical, horizontal, hit3.transform.position.y);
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

            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Same three-ray test, for the Left key.
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        // Left casts toward -z.
                        if (Physics.Raycast(originPosition, new Vector3(-vertical, 0f, horizontal), out hit3, 1.0f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(vertical, horizontal, hit3.transform.position.y);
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

            else if (Input.GetKey(KeyCode.RightArrow))
            {
                // Same three-ray test, for the Right key, which casts toward +z.
                RaycastHit hit;
                if (Physics.Raycast(transform.position, new Vector3(-vertical, 0f, horizontal), out hit, 1.0f))
                {
                    CheckBoundary(horizontal, vertical, hit);
                }
                else
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(transform.position, Vector3.down, out hit2))
                    {
                        Vector3 originPosition = hit2.transform.position;
                        Debug.Log(originPosition);
                        RaycastHit hit3;
                        if (Physics.Raycast(originPosition, new Vector3(-vertical, 0f, horizontal), out hit3, 1.0f))
                        {
                            if (hit3.transform.GetComponent<Renderer>().material.color == Color.black)
                            {
                                MoveAndPlaySound(vertical, horizontal, hit3.transform.position.y);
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

            // Rejects any hit centred above y = 0 or tagged Boundary. Otherwise the hit must be
            // black or tagged Finish, and its height is then checked in MoveAndPlaySound. Example:
            // a black tile at -0.5 is accepted, while a white one at -1 brings a warning.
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
                    if (hit.transform.GetComponent<Renderer>().material.color == Color.black || hit.transform.CompareTag("Finish"))
                    {
                        MoveAndPlaySound(vertical, horizontal, hit.transform.position.y);
                    }
                    else
                    {
                        Debug.Log("行走方向的方块材质不是黑色");
                        PlayWarning();
                    }
                }
            }

            void MoveAndPlaySound(float vertical, float horizontal, float y)
            {
                // -0.5 and -1 pass this test; a tile at 0 gets past CheckBoundary but is refused
                // here.
                if (y > -0.5f)
                {
                    Debug.Log("高度太高无法行进");
                    PlayWarning();
                    return;
                }
                // Example: the Right arrow gives horizontal 1 and vertical 0, so targetPos gains
                // (0, 0, 1) and x grows by 1.
                targetPos += new Vector3(-vertical, 0, horizontal);
                // The readout follows the step: x with world z, y with world x.
                x += horizontal;
                this.y -= vertical;

                // 移动音效
                PlaySound(walkSound);

                // The step restarts the rest delay, as a warning does.
                restTimer = 0f;
            }
        }
    }
}
