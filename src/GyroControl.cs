/*
 * Offsets the object from its Start position by the tilt: x 0.5 with range 30 moves it 30 × 0.5 =
 * 15 units right.
 */
using UnityEngine;

//--端末の傾きで背景を動かす--//
public class GyroControl : MonoBehaviour
{
    [SerializeField]
    float fRangeX = 30f, fRangeY = 30f;
    private Vector3 startPos;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = startPos + new Vector3(Input.acceleration.x * fRangeX, Input.acceleration.y * fRangeY, 0f);
    }
}
