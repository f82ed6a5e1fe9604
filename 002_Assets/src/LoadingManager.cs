/*
 * Drives the loading scene. ChangeScene stores the target in a static field and opens the scene
 * named "Loading", whose Start clears resources and then loads the stored scene. For MenuBase it
 * first ensures a default MoveScene and sums the due refresh schedules into a bit value. If that
 * value is nonzero, a REFRESH request goes to the game server, and the scene loads only in its
 * callback.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class LoadingManager : MonoBehaviour
{
    static Scene NextScene;

    void Awake()
    {
        Time.timeScale = 1f;
    }

    IEnumerator Start()
    {
        // Each object from ClearScene is yielded to Unity's coroutine runner, so cleanup finishes
        // before any load starts.
        foreach (object r in ResourceController.Instance.ClearScene())
        {
            yield return r;
        }

        int checkValue = 0;
        if (NextScene == Scene.MenuBase)
        {
            if (DataController.Instance.MoveScene == null)
            {
                MoveScene startScene = new MoveScene(MainMenu.Home, 0);
                DataController.Instance.MoveScene = startScene;
            }

            checkValue = GetWhichDataRefrshIsOnTime();
            
        }
        
        // Zero means no schedule is due, so the scene loads without contacting the server.
        if (checkValue == 0)
            Application.LoadLevelAsync((int)NextScene);
        else
        {
            GetDataRefresh(checkValue, () =>
            {
                Application.LoadLevelAsync((int)NextScene);
            });
        }
    }

    public static void ChangeScene(Scene nextScene)
    {
        NextScene = nextScene;
        Application.LoadLevelAsync("Loading");
    }

    public int GetWhichDataRefrshIsOnTime()
    {
        System.DateTime nowTime = DataController.Instance.ServerNow;
        int checkValue = 0;
        var refInfos = DataController.Instance.RefreshSchedules;
        for (int i = 0; i < refInfos.Count; i++)
        {
            if (refInfos[i].IsPossible(nowTime))
            {
                // Type values are added as bit flags; for example, due schedules with values 1 and
                // 4 give 5.
                checkValue += (int)refInfos[i].TargetRefreshDataType;
            }
        }

        return checkValue;
    }

    public void GetDataRefresh(int checkValue, System.Action callBack)
    {
        WWWForm form = new WWWForm();
        form.AddField("refresh_value", checkValue);

        NetworkController.Instance.RequestToGameServer(Process.REFRESH, form, true, (result) =>
        {
            var refInfos = DataController.Instance.RefreshSchedules;
            for (int i = 0; i < refInfos.Count; i++)
            {
                // Only schedules whose bit was sent in the request get their RecentRefreshAt set
                // to the current server time.
                if (CommonDataTypeExtension.CheckBitValue(checkValue, (int)refInfos[i].TargetRefreshDataType) == false)
                    continue;

                switch (refInfos[i].TargetRefreshDataType)
                {
                    case RefreshDataType.REFRESH_PVP_REWARD:
                        break;
                    case RefreshDataType.REFRESH_CONNECT_REWARD_1:
                        break;
                    case RefreshDataType.REFRESH_CONNECT_REWARD_2:
                        break;
                }

                refInfos[i].RecentRefreshAt = DataController.Instance.ServerNow;
            }


            // Mail from the response is stored on the player before the callback loads the next
            // scene.
            DataController.Instance.Player.SetMail(result["contents"]["gohmail"]);

            if (callBack != null)
                callBack();
        });
    }

}
