/*
 * On each enable, picks a random loading cut-scene from DataController and loads its texture from
 * Resources under "Loading/". It shows the top section for its LoadingType and sets the tip text.
 * For type 1 it also fills in monster name, nickname and rating stars, then recenters the stars.
 */
using UnityEngine;

public class SceneLoading : MonoBehaviour
{
    public SetColorRecursively colorSetRecursively;
    public Color[] colors;
    public UITexture loadingCutScene;
    public GameObject[] topSections;
    public UISprite[] stars;
    public UILabel monsterName;
    public UILabel monsterNickname;
    public UILabel bottomText;

    private void OnEnable()
    {
        // The int overload of Random.Range excludes the maximum, so index falls in 0 to Count-1.
        int index = Random.Range(0, DataController.Instance.LoadingCutScenes.Count);
        SetLoadingScene(index);
    }

    private void SetLoadingScene(int index)
    {
        LoadingCutSceneInfo loadingCutSceneInfo = DataController.Instance.LoadingCutScenes[index];

        loadingCutScene.mainTexture = Resources.Load("Loading/" + loadingCutSceneInfo.SpriteName, typeof(Texture2D)) as Texture2D;

        // LoadingType doubles as the index into topSections.
        topSections[loadingCutSceneInfo.LoadingType].SetActiveExclusive(true, topSections);
        bottomText.text = loadingCutSceneInfo.Tip;

        switch (loadingCutSceneInfo.LoadingType)
        {
            case 0: //tip
                break;
            case 1: //monster info
                monsterName.text = DataController.Instance.Monsters[loadingCutSceneInfo.MonsterIndex].Name;
                monsterNickname.text = loadingCutSceneInfo.MonsterNickname;

                var rtnLv = DataController.Instance.Monsters[loadingCutSceneInfo.MonsterIndex].Rating;
                for (int i = 0; i < stars.Length; i++)
                {
                    // The first rtnLv stars are shown; rating 3 with five stars shows indices 0 to
                    // 2.
                    stars[i].gameObject.SetActive(i < rtnLv);
                    stars[i].spriteName = "FullStar";
                }

                float centerXOfMonsterStars = NGUIMath.CalculateRelativeWidgetBounds(stars[0].transform.parent).center.x;
                // The stars' parent is shifted by the negative center of its bounds, e.g. center
                // 40 moves it to -40, centering the visible stars on x 0.
                stars[0].transform.parent.localPosition = new Vector3(-centerXOfMonsterStars, 0f, 0f);
                break;
        }
    }
}
