/*
 * Fits the camera's viewport to a 9:16 portrait area. It adds bars on the top and bottom, or on
 * the left and right, to fill the rest of the screen. The rect is worked out once in Awake, which
 * also runs in the editor because of ExecuteInEditMode.
 */
using UnityEngine;

//***************************************************************************
// カメラの位置を調整する
// 引数 :
// 作成 : 2013/11/27
//***************************************************************************

[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]


public class MainCameraScalable : MonoBehaviour {
	// カメラ格納用
	public Camera camera = null;
	
	// 最低でも課題の横幅
    private float m_Width_Aspect = 9f;
	// 最低でも課題の縦幅
    private float m_Height_Aspect = 16f;

	/// <summary>
	/// ゲーム起動時に実行する
	/// </summary>
	void Awake()
	{
		// Runs once, so later changes to the screen size are not followed.
		CameraSizeChanging();
	}

    /// <summary>
    /// カメラの表示領域を再計算
    /// </summary>
    private void CameraSizeChanging() {

		// Without an assigned camera, it uses the one tagged MainCamera.
		if (null == camera)
		{
			// カメラのインスタンス化
			camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		}
		// カメラの表示範囲を再計算
		Rect result = calcAspect(m_Width_Aspect,m_Height_Aspect);
		// Camera.rect takes viewport values from 0 to 1, not pixels.
		camera.rect = result;
	}

	/// <summary>
	/// 指定した横幅・縦幅から、そのアスペクト比の縦横長さを取得する
	/// </summary>
    private Rect calcAspect(float width, float height)
    {
		// 9:16の整数倍で出来た横幅・縦幅から、アスペクト比を取得する
        float target_aspect = width / height;

		// Screen.widthは、pixel幅が返却されるんだぜ。
		// ゲーム内を作る予定の坐標を、９：１６表示かどうか
        float window_aspect = (float)Screen.width / (float)Screen.height;
		// 現在のデバイスが９：１６表示よりも好きな坐標の比率になってしまっている場合
		// ターゲットの比率を再計算して、現在の比率にぶち抜いてあげる
		float scaleheight = window_aspect / target_aspect;
		// カメラを表示させるエリアの縦実寸を格納すろふん
		Rect Result = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
 
        // A screen narrower than 9:16 gives bars on the top and bottom. For example, 1080x2340
        // gives 0.4615 / 0.5625 = 0.8205, so y is 0.0897 and the height is 0.8205.
        if (1.0f > scaleheight)
        {
			// 現在のデバイスが、９：１６よりも表示領域が大きい。（タブレット・Androidさん）
			// カメラのコンポーネントパネルの、横軸はそのままで、縦軸を少し減らして
			// 無理やりアスペクト比を表示領域上に収まるようにしている
            Result.x = 0.0f;
            Result.y = (1.0f - scaleheight) / 2.0f;
            Result.width = 1.0f;
            Result.height = scaleheight;
        }
        else
        {
			// 9:16よりも表示可能領域が狭い場合（iPhone5）
			// 縦軸はそのままで、表示カメラコンポーネントパネルの横軸を無理くりに減らすよ
            float scalewidth = 1.0f / scaleheight;
            // A screen wider than 9:16 gives side bars. For example, 768x1024 gives 0.75 / 0.5625
            // = 1.333, so the width is 0.75 and x is 0.125.
            Result.x = (1.0f - scalewidth) / 2.0f;
            Result.y = 0.0f;
            Result.width = scalewidth;
            Result.height = 1.0f;
        }
        // An exact 9:16 screen takes the else branch with a scale of 1, so the result covers the
        // full viewport.
        return Result;
    }
}
