// Stand-in for NGUI's UIAtlas: a blank atlas that only knows its sprite names.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
}
