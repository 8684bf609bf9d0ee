using UnityEngine;
using System.Collections;

/*****************************
概　要 : アニメーション制御
注意点 : 
*****************************/
public class AnimationManager : MonoBehaviour {
	// Animationのオブジェクトをくっつけた所
	public Animation Am = null;

	/// <summary>
	/// タイマー起動で去った後にアニメーションを実行
	/// </summary>
	/// <param name="argumentArr">Argument arr.</param>
	public IEnumerator playAnimation(string[] argumentArr)
	{
		// Index 0 is the delay in seconds, index 1 the clip name; fewer than two entries throws.
		float fDelayTime = float.Parse(argumentArr[0]);
		string AnimeName = argumentArr[1];
		yield return new WaitForSeconds(fDelayTime);

		Am.Play(AnimeName);
	}

	// アニメーションを停止させるメソッド
	public void StopAnimation()
	{
		Am.Stop();
	}

}
