/*
 * Menu buttons that load scenes by build index: the three co-op buttons load 1 to 3 and the three
 * versus buttons load 4 to 6.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneChange : MonoBehaviour
{
    public Button coopLevel1Button;
    public Button coopLevel2Button;
    public Button coopLevel3Button;
    public Button versusLevel1Button;
    public Button versusLevel2Button;
    public Button versusLevel3Button;

    private void Start()
    {
        // 添加按钮点击事件监听
        coopLevel1Button.onClick.AddListener(() => LoadScene(1));
        coopLevel2Button.onClick.AddListener(() => LoadScene(2));
        coopLevel3Button.onClick.AddListener(() => LoadScene(3));
        versusLevel1Button.onClick.AddListener(() => LoadScene(4));
        versusLevel2Button.onClick.AddListener(() => LoadScene(5));
        versusLevel3Button.onClick.AddListener(() => LoadScene(6));

    }

    // 场景加载方法
    private void LoadScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
