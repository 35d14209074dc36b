// Stands in for the third-party iTween tween script: ScaleTo, eased by easeOutSine.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutSine
    }

    public bool isRunning;
    private Vector3 from, to;
    private float start, time, delay;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Scales x and y to the target; a newer ScaleTo on the same object replaces the one still running.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), tween.from.z);
        tween.time = Convert.ToSingle(args["time"]);
        tween.delay = Convert.ToSingle(args["delay"]);
        tween.start = Time.time;
        tween.isRunning = true;
    }

    private void Update()
    {
        float done = (Time.time - this.start - this.delay) / this.time;
        if (!this.isRunning || done < 0f) return;
        this.isRunning = done < 1f;
        this.transform.localScale = this.isRunning ? this.from + (this.to - this.from) * (float)Math.Sin(done * Math.PI / 2) : this.to;
    }
}
