/*
 * Toggles a UI image between two sprites on each pointer click, which the EventSystem delivers
 * through OnPointerClick. The first click shows selectedSprite, because isSelected starts false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 小圆点按钮
/// </summary>
public class CustomButton : MonoBehaviour, IPointerClickHandler
{
    public Sprite normalSprite;
    public Sprite selectedSprite;
    private Image image;
    private bool isSelected;

    private void Start()
    {
        image = GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        isSelected = !isSelected;

        if (isSelected)
        {
            image.sprite = selectedSprite;
        }
        else
        {
            image.sprite = normalSprite;
        }
    }


}
