/*
 * Turns the object about its own up axis by the mouse-wheel delta × rotationSpeed × deltaTime × 10
 * each frame.
 */
using UnityEngine;

public class RotateOnScroll : MonoBehaviour
{
    public float rotationSpeed = 2000f; // 旋转速度

    void Update()
    {
        float scrollInput = Input.GetAxis("Mouse ScrollWheel");
        if (scrollInput != 0)
        {
            // 计算旋转角度
            float rotationAmount = scrollInput * rotationSpeed * Time.deltaTime * 10f;

            // 绕Y轴旋转
            transform.Rotate(Vector3.up, rotationAmount);
        }
    }
}
