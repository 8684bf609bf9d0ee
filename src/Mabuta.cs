/*
 * Starts the "MabutaAnimation" clip on the assigned Animation at start-up and lets callers stop
 * it.
 */
using UnityEngine;

/*****************************
概　要 : ドラえもんのたれ目アニメーション実行
注意点 : 
*****************************/
public class Mabuta : MonoBehaviour {
	// Animationのオブジェクトをくっつけた所
	public Animation Am = null;

	void Start () {
	
		Am.Play ("MabutaAnimation");
	}
    
    // アニメーションを停止させるメソッド
    public void StopAnimation()
    {
        Am.Stop();
    }
}
