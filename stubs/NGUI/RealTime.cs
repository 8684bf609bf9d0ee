// Stand-in for NGUI's RealTime: the frame's time step (the game runs at time scale 1).
using UnityEngine;

public static class RealTime
{
    public static float deltaTime
    {
        // This is scaled time, while NGUI's RealTime ignores Time.timeScale.
        get { return Time.deltaTime; }
    }
}
