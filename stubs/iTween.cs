// Stand-in for the iTween plug-in: MoveTo moves the object through the path's points in straight
// lines over "time" seconds with easeInOutCubic; a new MoveTo on the object replaces the old one.
// DrawPath draws editor gizmos, so here it does nothing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutCubic
    }

    Vector3[] path;
    float time;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.elapsed = 0f;
    }

    public static void DrawPath(Vector3[] path)
    {
    }

    void Update()
    {
        if (path == null)
            return;
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / time);
        t = t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
        transform.position = PointAt(t);
        if (elapsed >= time)
            path = null;
    }

    // The point at that share of the path's length.
    Vector3 PointAt(float share)
    {
        float length = 0f;
        for (int i = 1; i < path.Length; i++)
            length += (path[i] - path[i - 1]).magnitude;
        float left = share * length;
        for (int i = 1; i < path.Length; i++)
        {
            float step = (path[i] - path[i - 1]).magnitude;
            if (left <= step && step > 0f)
                return path[i - 1] + (path[i] - path[i - 1]) * (left / step);
            left -= step;
        }
        return path[path.Length - 1];
    }
}
