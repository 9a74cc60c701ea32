// Stand-in for the tween plug-in's iTweenPath: a named path, listed in paths once it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    private void OnEnable()
    {
        paths[pathName] = this;
    }
}
