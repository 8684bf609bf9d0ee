/*
 * Every instance copies the shared static flag onto its own BoxCollider at Awake and on each
 * Update, so one assignment enables or disables all these buttons within a frame.
 */
using UnityEngine;

//--タイトルや演出の間はタップさせない：フラグが立っている間だけコライダーを有効にする--//
public class BtnActController : MonoBehaviour
{
    public static bool MsButtonFlg;
    private BoxCollider bcTarget;

    void Awake()
    {
        bcTarget = GetComponent<BoxCollider>();
        setColliderEnabled();
    }

    void Update()
    {
        setColliderEnabled();
    }

    void setColliderEnabled()
    {
        if (bcTarget)
        {
            bcTarget.enabled = MsButtonFlg;
        }
    }
}
