// Stand-in for iTween's iTweenPath: a named list of nodes, registered by name when its object comes alive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    static iTweenPath()
    {
        Host.Resetting += () => paths.Clear();
    }

    void Awake()
    {
        paths[pathName] = this;
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (paths.TryGetValue(requestedName, out path) && path != null)
        {
            return path.nodes.ToArray();
        }
        return null;
    }
}
