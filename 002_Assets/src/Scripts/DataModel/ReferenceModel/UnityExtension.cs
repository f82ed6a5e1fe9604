/*
 * Extension helpers for Unity and NGUI objects: exclusive toggling in a group, layers over a
 * hierarchy, destroying children, hex colors and tween restarts.
 */
using UnityEngine;

public static class UnityExtension
{
    /// <summary>
    /// target 만 active 로, group 의 나머지는 반대로.
    /// </summary>
    public static void SetActiveExclusive(this GameObject target, bool active, GameObject[] group)
    {
        // target need not be in group. For example, active true turns target on and every other
        // member off.
        foreach (GameObject obj in group)
        {
            if (obj != target)
            {
                obj.SetActive(!active);
            }
        }

        target.SetActive(active);
    }

    public static void SetLayersRecursively(this Transform transform, string layerName)
    {
        transform.SetLayersRecursively(LayerMask.NameToLayer(layerName));
    }

    public static void SetLayersRecursively(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).SetLayersRecursively(layer);
        }
    }

    public static void DestroyAllChild(this Transform transform)
    {
        // Destroy waits until the end of the frame, so the children still count in childCount
        // right after this.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// NGUI 색 태그용 "RRGGBB".
    /// </summary>
    public static string ToHex(this Color color)
    {
        return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
    }

    private static int ToByte(float value)
    {
        // The value is clamped, then rounded: 0.5 gives 128, hex 80, and 1.2 gives 255, FF.
        return (int)(Mathf.Clamp01(value) * 255f + 0.5f);
    }

    /// <summary>
    /// 처음부터 다시 재생.
    /// </summary>
    public static void ResetAndBegin(this UITweener tweener)
    {
        tweener.ResetToBeginning();
        tweener.enabled = true;
    }
}
