using UnityEngine;
using TapjoyUnity;

/// <summary>
/// Tapjoy placement (광고/이벤트 창) 를 이름으로 요청하고, 받아지면 보여준다.
/// </summary>
public class TapjoyPlacement : MonoBehaviour
{
    public static TapjoyPlacement instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (instance != null && instance.Equals(this))
        {
            instance = null;
        }
    }

    public void ShowPlaceMent(string placementName)
    {
        TJPlacement placement = TJPlacement.CreatePlacement(placementName);
        placement.RequestContent();

        if (placement.IsContentReady())
        {
            placement.ShowContent();
        }
    }
}
