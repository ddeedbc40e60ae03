// Stand-in for NGUI, the user-interface add-on: labels, sprites and the position tween.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration;
    private float factor;

    /// <summary>Moves go's localPosition to pos over duration seconds, at once when duration is 0.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.factor = 0f;
        tween.enabled = duration > 0f;
        if (duration <= 0f)
            go.transform.localPosition = pos;
        return tween;
    }

    void Update()
    {
        factor = Mathf.Min(1f, factor + Time.deltaTime / duration);
        transform.localPosition = from * (1f - factor) + to * factor;
        enabled = factor < 1f;
    }
}
