// Stand-in for the LeanTween tween library, written for this project's scripts; it is not
// LeanTween's code. Only move, run frame by frame as a coroutine on a helper object.
using System.Collections;
using UnityEngine;

public static class LeanTween
{
    /// <summary>
    /// Moves the object from where it is to the point over the seconds, ending exactly there. A
    /// tween of no object moves nothing.
    /// </summary>
    public static void move(GameObject gameObject, Vector3 to, float time)
    {
        if (gameObject == null) return;
        var runner = new GameObject("LeanTween");
        runner.AddComponent<LeanTweenRunner>().StartCoroutine(Move(runner, gameObject, to, time));
    }

    static IEnumerator Move(GameObject runner, GameObject target, Vector3 to, float time)
    {
        Vector3 from = target.transform.position;
        float t = 0;
        while (target != null && t < time)
        {
            yield return null;
            t += Time.deltaTime;
            if (target != null) target.transform.position = t < time ? from + (to - from) * (t / time) : to;
        }
        Object.Destroy(runner);
    }
}

public class LeanTweenRunner : MonoBehaviour
{
}
