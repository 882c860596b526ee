// Stand-in for the iTween tween library: each tween is a behaviour on its GameObject that the frame loop advances in scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }

    string kind;
    bool hasX, hasY, hasZ;
    Vector3 from, to;
    float time = 1, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Add(target, "move", args, target.transform.position);
    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, "scale", args, target.transform.localScale);
    public static void RotateBy(GameObject target, Hashtable args) => Add(target, "rotate", args, Vector3.zero);
    public static void PunchScale(GameObject target, Hashtable args) => Add(target, "punch", args, target.transform.localScale);

    /// <summary>Starts the scale at the values given and returns to the scale it had.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var t = Add(target, "scale", args, target.transform.localScale);
        (t.from, t.to) = (t.to, t.from);
        target.transform.localScale = t.from;
    }

    static iTween Add(GameObject target, string kind, Hashtable args, Vector3 current)
    {
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.hasX = args.ContainsKey("x");
        t.hasY = args.ContainsKey("y");
        t.hasZ = args.ContainsKey("z");
        if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
        t.from = current;
        t.to = new Vector3(t.hasX ? Convert.ToSingle(args["x"]) : current.x, t.hasY ? Convert.ToSingle(args["y"]) : current.y, t.hasZ ? Convert.ToSingle(args["z"]) : current.z);
        return t;
    }

    /// <summary>Only the axes given change; they reach their end exactly.</summary>
    Vector3 Pick(Vector3 current, Vector3 value) => new Vector3(hasX ? value.x : current.x, hasY ? value.y : current.y, hasZ ? value.z : current.z);

    void Update()
    {
        float before = elapsed / time;
        elapsed += Time.deltaTime;
        float p = Math.Min(elapsed / time, 1);
        var tr = gameObject.transform;
        var value = p >= 1 ? to : from + (to - from) * p;
        if (kind == "move") tr.position = Pick(tr.position, value);
        if (kind == "scale") tr.localScale = Pick(tr.localScale, value);
        // A punch swells by the amounts given and settles back on the scale it had.
        if (kind == "punch") tr.localScale = Pick(tr.localScale, p >= 1 ? from : from + to * (float)Math.Sin(Math.PI * p));
        // A rotation adds its turns of 360 degrees, a frame's share at a time, so a change made meanwhile stays.
        if (kind == "rotate") tr.eulerAngles = tr.eulerAngles + to * (360 * (p - before));
        if (p >= 1) Destroy(this);
    }
}
