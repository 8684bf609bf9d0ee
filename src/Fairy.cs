/*
 * Sends this object along one of three iTween paths, picked at random, moving back and forth
 * forever.
 */
using UnityEngine;

/*****************************
概　要 : 妖精の動き
注意点 : 
*****************************/
public class Fairy : MonoBehaviour {

	void Start () {
		string fairyNo = "FairyPath" + Random.Range(1, 4).ToString ();
		iTween.MoveTo(this.gameObject, iTween.Hash("path", iTweenPath.GetPath(fairyNo),"time", 20, "easetype", "linear", "looptype", iTween.LoopType.pingPong));
	}

}
