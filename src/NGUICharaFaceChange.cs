/*
 * Empty component; its only effect is requiring a UISprite alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class NGUICharaFaceChange : MonoBehaviour {


}
