/*
 * Prefab helpers: load a prefab from Resources, instantiate it and place it under a parent with a
 * given scale and local position. The two-argument overload reads the prefab's own local position
 * and passes it with scale one to the four-argument one, which does the placing through
 * setParrent.
 */
using UnityEngine;

namespace MyLibrary
{
    //--共通で使う処理--//
    public static class MyMethod
    {
        //--プレハブを parent の下に生成して返す（位置はプレハブのまま、スケールは１）--//
        public static GameObject _ObjectInstanceStartRetrun(string path, Transform parent)
        {
            GameObject goPrefab = Resources.Load(path) as GameObject;
            // A path that Resources cannot load makes goPrefab null and this line throw.
            return _ObjectInstanceStartRetrun(path, parent, Vector3.one, goPrefab.transform.localPosition);
        }

        //--プレハブを parent の下に、指定のスケールとローカル座標で生成して返す--//
        public static GameObject _ObjectInstanceStartRetrun(string path, Transform parent, Vector3 scale, Vector3 localPos)
        {
            GameObject go = Object.Instantiate(Resources.Load(path)) as GameObject;
            GameObject goParent = parent.gameObject;
            setParrent(ref go, ref goParent, scale, localPos);
            return go;
        }

        //--child を parent の下に置く（name が空でなければ名前も変える）--//
        public static void setParrent(ref GameObject child, ref GameObject parent, Vector3 scale, Vector3 localPos, string name = "")
        {
            // The parent is set before scale and position, so both end up local to the new parent.
            child.transform.parent = parent.transform;
            child.transform.localScale = scale;
            child.transform.localPosition = localPos;
            if (!string.IsNullOrEmpty(name))
            {
                child.name = name;
            }
        }
    }
}
