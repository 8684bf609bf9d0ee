// Stand-in for NGUI's UIRoot: the UI's height limits, read by the panel scaler.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}
