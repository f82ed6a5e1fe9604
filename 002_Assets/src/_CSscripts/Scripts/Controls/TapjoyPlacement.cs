/*
 * Keeps one object across scenes that requests a Tapjoy placement by name and shows it once its
 * content is ready, either at once or later through OnContentReady.
 */
using UnityEngine;
using TapjoyUnity;

/// <summary>
/// Tapjoy placement (광고/이벤트 창) 를 이름으로 요청하고, 받아지면 보여준다.
/// </summary>
public class TapjoyPlacement : MonoBehaviour
{
    public static TapjoyPlacement instance;

    private TJPlacement pendingPlacement;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            TJPlacement.OnContentReady += HandleContentReady;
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
            TJPlacement.OnContentReady -= HandleContentReady;
            instance = null;
        }
    }

    public void ShowPlaceMent(string placementName)
    {
        TJPlacement placement = TJPlacement.CreatePlacement(placementName);
        // Only the latest request is remembered, so content that arrives for an earlier placement
        // is not shown.
        pendingPlacement = placement;
        placement.RequestContent();

        if (placement.IsContentReady() && pendingPlacement == placement)
        {
            // Cleared before showing, so a later ready event for the same placement does not show
            // it a second time.
            pendingPlacement = null;
            placement.ShowContent();
        }
    }

    private void HandleContentReady(TJPlacement placement)
    {
        if (placement != null && placement == pendingPlacement)
        {
            pendingPlacement = null;
            placement.ShowContent();
        }
    }
}
