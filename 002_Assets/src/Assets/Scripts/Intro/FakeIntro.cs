/*
 * Shows a splash screen that keeps the device awake, waits delayTime seconds, and then starts
 * loading the Intro scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class FakeIntro : MonoBehaviour {
    public UILabel status, percentage;
    public UISprite progressGauge;
    public string message;
    public float delayTime;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private IEnumerator Start () {
        yield return new WaitForSeconds(delayTime);
        Application.LoadLevelAsync("Intro");
	}

    public bool isAndroidDebug;

    private IEnumerator LoadIntroScene()
    {
        AsyncOperation async = Application.LoadLevelAsync("Intro");
        int progress = 0;
        int count = 0;
        while (!async.isDone)
        {
            yield return new WaitForSeconds(0.1f);
            progress = (int)(async.progress * 100);
            // Polls every 0.1 s, cycling one, two and three dots after the message, and shows
            // progress as a whole percent: a progress of 0.45 gives 45%.
            status.text = message + (count % 3 == 0 ? ". " : count % 3 == 1 ? ".. " : "... ");
            progressGauge.fillAmount = async.progress;
            percentage.text = progress + "%";
            count++;
        }
    }
}
