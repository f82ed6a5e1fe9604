/*
 * Plays a scripted cut-in story inside an NGUI container. LoadData enables the scene's screen
 * block and starts a coroutine that sets or stops BGM outside battle, fetches the dialog's asset
 * bundle through the version cache, and parses up to ten story/text XML pairs into StoryInfo lists
 * and id-to-text maps. Show then runs each story's entries in order, creating widgets keyed by
 * entry id and reusing them, and pauses on touches, waits, typewriter text and ForceWait actions.
 * When all stories end, Hide restores the main BGM, unloads the bundle and destroys this object,
 * and the OnDialogEnd callback is detached and then invoked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using LitJson;

public class XmlDialogManager : MonoBehaviour
{
    public UIWidget container;
    public UnityEngine.Font font;
    public UIAtlas commonAtlas = null;
    public GameObject obj;
    public UITexture bgTexture;
    public UISprite flashBg;
    public GameObject imageObj;
    public GameObject labelObj;
    public GameObject balloonObj;
    public StoryChatBalloon chatBalloonPref;
  
    /// <summary>
    /// Widgets created by entries, keyed by the entry's Id, so a later entry with the same Id
    /// reuses and reconfigures the same widget; Clear destroys the widgets in these maps.
    /// </summary>
    private Dictionary<int, StoryChatBalloon> chatBalloons;
    private Dictionary<int, UITexture> imgTextures;
    private Dictionary<int, UILabel> labels;
    private Dictionary<int, UISprite> imgSprites;
    private Dictionary<int, UISprite> commonSprites;
    
    private const string imagePath = "StoryTexture/";
    private const string soundPath = "Sound/";
    
    /// <summary>
    /// Set before a ForceWait action starts and polled by the yielding loops in PlayAction;
    /// StopWaiting, ShakeObj or PlayActionChangeImg clear it. A single flag serves every action,
    /// and the entries run one after another.
    /// </summary>
    private bool _isForceWaiting = false;

    private int _dialogId;
    private int _dialogIndex;

    public int DialogIndex
    {
        get { return _dialogIndex; }
        set { _dialogIndex = value; }
    }
    public int DialogId
    {
        get { return _dialogId; }
        set { _dialogId = value; }
    }

    /// <summary>
    /// Loaded per story in the story loop; when it is null, Sprite entries are drawn as plain
    /// textures instead.
    /// </summary>
    public UIAtlas imgAtlas { get; set; }

    /// <summary>
    /// Caches keyed by asset name, so each asset is loaded from the bundle once per story; Clear
    /// empties them.
    /// </summary>
    public Dictionary<string, AudioClip> audioClips { get; private set; }

    public Dictionary<string, Texture2D> textures
    {
        get;
        private set;
    }

    public bool isPlaying{ get; private set;}

    void Awake()
    {
        chatBalloons = new Dictionary<int, StoryChatBalloon>();
        imgTextures = new Dictionary<int, UITexture>();
        imgSprites = new Dictionary<int, UISprite>();
        commonSprites = new Dictionary<int, UISprite>();
        audioClips = new Dictionary<string, AudioClip>();
        textures = new Dictionary<string, Texture2D>();
        labels = new Dictionary<int, UILabel>();
        _assetBundle = null;
    }

    /// <summary>
    /// Stop leaves _assetBundle loaded, so the reload reuses it and skips the download.
    /// </summary>
    public void Replay()
    {
        Stop();
        LoadData(CutInDialogController.Instance.CurrentDialogId, CutInDialogController.Instance.CurrentBgmId);
    }

#region XML読み込み
    /// <summary>
    /// Polls once per frame until the request finishes; on error it only logs and ends without
    /// calling callBack, otherwise it parses the whole response text as XML.
    /// </summary>
    public IEnumerator LoadFile (string path, Action<XDocument> callBack)
    {
        var www = new WWW(path);
        while (!www.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
        if (callBack != null)
        {
            callBack(XDocument.Parse(www.text));
        }
    }
#endregion

#region 演出データ関連
    
    /// <summary>
    /// Resets the screen block's UIEventTrigger and then enables the block before the loading
    /// coroutine starts.
    /// </summary>
    public void LoadData(int dialogId, int bgmId)
    {
        NGUITools.SetActive(container.gameObject, true);
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = true;
        StartCoroutine(Playing(dialogId, bgmId));
    }
    
    /// <summary>
    /// Outside battle, bgmId is a 1-based index into dialogBGM: bgmId 3 plays dialogBGM[2], and 0
    /// or less stops the current BGM. In battle the BGM is left alone.
    /// </summary>
    private IEnumerator Playing(int dialogId, int bgmId)
    {
        Scene scene = SceneController.Instance.CurrentScene;

		if(scene != Scene.Battle)
		{
			if (bgmId > 0)
			{
				AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.dialogBGM[ bgmId- 1 ], 0, true, CommonValue.dialogBgmVolume);
			}else{
				AudioController._instance.Stop(AudioType.Bgm);
            }
		}

        DialogId = dialogId;

        //ダイアログの種類の数だけストーリーXML読み込みに特化させる
        List<StoryInfo> infoDatas = new List<StoryInfo>();
        List<Dictionary<int, string>> textDatas = new List<Dictionary<int, string>>();

        if(_assetBundle == null)
        {
            // The URL is the XmlDialog base path plus the id padded to three digits, so dialogId 7
            // requests "...007.unity3d"; the per-id version lets the cache reuse a bundle it
            // already stored.
            WWW www = WWW.LoadFromCacheOrDownload(string.Format("{0}{1}.unity3d", ResourceController.Instance.AssetBundleUrlPath[ResourceMainCategory.XmlDialog], dialogId.ToString("000")), ResourceController.Instance.AssetBundlesVersions[ResourceMainCategory.XmlDialog][dialogId]);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                UnityEngine.Debug.Log(www.error);
                // The end callback is cleared before it is called, so it fires at most once even
                // if the callback starts another dialog; nothing is shown in this case.
                if (CutInDialogController.Instance.OnDialogEnd != null)
                {
                    var callBack = CutInDialogController.Instance.OnDialogEnd;
                    CutInDialogController.Instance.OnDialogEnd = null;
                    callBack();
                }

                yield break;
            }
            _assetBundle = www.assetBundle;
        }

        // Loads numbered assets 0 to 9 and stops at the first missing story or text asset.
        for (int i = 0; i < 10; i++)
        {
            var temp = _assetBundle.Load("data_story_" + i, typeof(TextAsset)) as TextAsset;

            if(temp == null)
            {
                break;
            }

            // Each story asset must have a Category root with a Story child; otherwise Element
            // returns null and parsing fails.
            var infoData = new StoryInfo(XDocument.Parse(temp.text).Element("Category").Element("Story"));

            infoDatas.Add(infoData);

            temp = _assetBundle.Load("data_storytext_" + i, typeof(TextAsset)) as TextAsset;

            if(temp == null)
            {
                break;
            }

            var textData = new Dictionary<int, string>();

            foreach (XElement e in XDocument.Parse(temp.text).Element("Category").Elements("StoryText"))
            {
                // Keys come from ClassId, so a duplicate id throws from Dictionary.Add.
                // Backslash-n sequences become newlines, the same way GetText handles them.
                textData.Add(e.GetInt("ClassId"), e.Value.ToString().Replace("\\n", "\n"));
            }

            textDatas.Add(textData);
        }

        Show(infoDatas, textDatas);
    }

    /// <summary>
    /// Kept across Replay and loaded only when null; only Hide unloads it. Unload(false) leaves
    /// assets that were already loaded from it in memory.
    /// </summary>
    private AssetBundle _assetBundle = null;

    /// <summary>
    /// Hides the container and destroys the created widgets, but does not reset isPlaying or unload
    /// the bundle.
    /// </summary>
    public void Stop()
    {
        Clear();
        NGUITools.SetActive(container.gameObject, false);
    }

    public void Hide()
    {
        Scene scene = SceneController.Instance.CurrentScene;

		// Battle keeps its own BGM; every other scene gets the main BGM back at full volume.
		if(scene != Scene.Battle)
		{
			AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.mainBGM, 0, true, 1f);
		}

        Clear();
        
        isPlaying = false;
        _isForceWaiting = false;
        if (_assetBundle != null)
        {
            _assetBundle.Unload(false);
        }
        _assetBundle = null;
        NGUITools.SetActive(container.gameObject, false);
        CutInDialogController.Instance.onDialog = false;
        CutInDialogController.Instance.xmlDialog = null;

        // Unity delays Destroy until the end of the frame, so the story coroutine that calls Hide
        // can still invoke OnDialogEnd afterwards.
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Destroys the GameObjects of created textures, sprites and balloons, then empties the maps
    /// and asset caches, so the next story creates its widgets again.
    /// </summary>
    public void Clear()
    {
        flashBg.enabled = false;

        foreach (var v in imgTextures.Values)
        {
            Destroy(v.gameObject);
        }

        foreach (var v in imgSprites.Values)
        {
            Destroy(v.gameObject);
        }

        foreach (var v in commonSprites.Values)
        {
            Destroy(v.gameObject);
        }

        foreach (var v in chatBalloons.Values)
        {
            Destroy(v.gameObject);
        }

        imgAtlas = null;
        imgTextures.Clear();
        imgSprites.Clear();
        audioClips.Clear();
        chatBalloons.Clear();
        textures.Clear();
        commonSprites.Clear();
    }

    //演出開始
    public void Show(List<StoryInfo> infoDataList, List<Dictionary<int, string>> textData)
    {
        isPlaying = true;
        _isForceWaiting = false;
        // Runs on the container rather than on this component.
        container.StartCoroutine(Playing(infoDataList, textData));
    }
    
    private IEnumerator Playing(List<StoryInfo> storyDataList, List<Dictionary<int, string>> textData)
    {
        // Waits one frame before the first story begins.
        yield return null;
        for(int i = 0;i < storyDataList.Count; i++)
        {
            DialogIndex = i;

            // Each story index i looks for an atlas named "StoryTexture_" + i; if it is absent,
            // imgAtlas is null and sprites fall back to textures.
            imgAtlas = _assetBundle.Load("StoryTexture_" + DialogIndex, typeof(UIAtlas)) as UIAtlas;
            yield return null;

            foreach (var data in storyDataList[i].DataList)
            {
                // Entries run strictly in order. Nested enumerables are flattened here, so
                // whatever an entry yields suspends the whole story.
                foreach (var times in PlayData(data, textData[i]))
                {
                    yield return times;
                }
            }
            Clear();
            // Unused assets are unloaded between stories only; after the last story, Hide does the
            // unload.
            if(i != storyDataList.Count - 1)
            {
                yield return Resources.UnloadUnusedAssets();
            }
        }
        Hide();
        
        if(CutInDialogController.Instance.OnDialogEnd != null)
        {
            var callBack = CutInDialogController.Instance.OnDialogEnd;
            CutInDialogController.Instance.OnDialogEnd = null;
            callBack();
        }

    }
    
    /// <summary>
    /// Background, Sound, Destroy and Event entries finish in the same frame. Touch, Wait, sprite,
    /// texture, text and balloon entries can span frames.
    /// </summary>
    private IEnumerable PlayData(StoryInfo.IStoryData data, Dictionary<int, string> textData)
    {
        switch (data.dataType) {
            case StoryInfo.DataType.Background:
                SetTexture2D(bgTexture, ((StoryInfo.BackgroundData)data).FileName);
                break;
            case StoryInfo.DataType.Sound:
                PlaySound(((StoryInfo.SoundData)data).FileName);
                break;
            case StoryInfo.DataType.Touch:
                var touchData = (StoryInfo.TouchData)data;
                int count = touchData.Count;
                float elapsedTime = 0;
                // Each step of Count ends on a tap or click, or after 3 seconds; with Count 2 and
                // no input the entry lasts about 6 seconds.
                while (count > 0)
                {
                    yield return null;
                    elapsedTime += Time.smoothDeltaTime;
                    if (IsTouch() || elapsedTime > 3)
                    {
                        elapsedTime = 0;
                        count--;
                    }
                }
                yield return null;
                // After the last step the code waits one more frame and then stops any playing
                // sound effect.
                AudioController._instance.Stop(AudioType.Effect);
                break;
            case StoryInfo.DataType.Destroy:
                PlayDestroy(data);
                break;
            case StoryInfo.DataType.ComSprite:
            case StoryInfo.DataType.Sprite:
                foreach (var times in PlaySprite(data)) {
                    yield return times;
                }
                break;
            case StoryInfo.DataType.Texture:
                foreach (var times in PlayTexture(data)) {
                    yield return times;
                }
                break;
            case StoryInfo.DataType.Text:
                foreach (var times in PlayText(data, textData)) {
                    yield return times;
                }
                break;
            case StoryInfo.DataType.BalloonText:
                foreach (var times in PlayBalloonText(data, textData)) {
                    yield return times;
                }
                break;
            case StoryInfo.DataType.Event:
                PlayEvent(data);
                break;
            case StoryInfo.DataType.Wait:
                yield return new WaitForSeconds(((StoryInfo.WaitData)data).Time);
                break;
        }
    }
    
    private void SetTexture2D(UITexture tex, string fileName)
    {
        // Bilinear filtering is set only when the texture is first loaded into the cache.
        if (!textures.ContainsKey(fileName))
        {
            textures.Add(fileName, _assetBundle.Load(fileName, typeof(Texture2D)) as Texture2D);
            textures[fileName].filterMode = FilterMode.Bilinear;
        }
        tex.mainTexture = textures[fileName];
    }

    private void PlaySound(string fileName)
    {
        // Clips are cached by file name, so a sound replayed within a story is loaded from the
        // bundle only once.
        if (!audioClips.ContainsKey(fileName))
        {
            audioClips.Add(fileName, _assetBundle.Load(fileName, typeof(AudioClip)) as AudioClip);
        }
        AudioController._instance.Play(AudioType.Effect, audioClips[fileName], 0, false, 1f);
    }
    
    private void PlayDestroy(StoryInfo.IStoryData tempData)
    {
        var data = (StoryInfo.DestroyData)tempData;
        int id = data.TargetId;

        // Texture targets are destroyed and removed from the map. Sprite and balloon targets are
        // only hidden, and Text targets only have their label disabled, so later entries with the
        // same Id reuse them.
        switch (data.TargetType) {
            case StoryInfo.DataType.Texture:
                if (imgTextures.ContainsKey(id))
                {
                    Destroy(imgTextures[id].gameObject);
                    imgTextures.Remove(id);
                }
                break;
            case StoryInfo.DataType.Text:
                labels[id].enabled = false;
                break;
            case StoryInfo.DataType.ComSprite:
                // When the atlas is null the target was drawn by PlayTexture, so it is looked up
                // in imgTextures.
                if (commonAtlas == null)
                {
                    if (imgTextures.ContainsKey(id))
                    {
                        imgTextures[id].enabled = false;
                    }
                } 
                else if (commonSprites.ContainsKey(id))
                {
                    commonSprites[id].enabled = false;
                }
                break;
            case StoryInfo.DataType.Sprite:
                if (imgAtlas == null)
                {
                    if (imgTextures.ContainsKey(id))
                    {
                        imgTextures[id].enabled = false;
                    }
                } 
                else if (imgSprites.ContainsKey(id))
                {
                    imgSprites[id].enabled = false;
                }
                break;
            case StoryInfo.DataType.BalloonText:
                if (chatBalloons.ContainsKey(id))
                {
                    chatBalloons[id].Hide();
                }
                break;
        }
    }
    
    private IEnumerable PlaySprite(StoryInfo.IStoryData tempData)
    {
        // Sprite entries use the per-story atlas and ComSprite entries use commonAtlas; when the
        // chosen atlas is null, the same entry goes through PlayTexture.
        UIAtlas spriteAtlas = tempData.dataType == StoryInfo.DataType.Sprite ? imgAtlas : commonAtlas;

        if(spriteAtlas == null)
        {
            foreach (var times in PlayTexture(tempData)) {
                yield return times;
            }
            yield break;
        }
        
        var data = (StoryInfo.SpriteData)tempData; 
        Dictionary<int, UISprite> spriteList = (data.dataType == StoryInfo.DataType.Sprite) ? imgSprites : commonSprites;
        // The atlas is assigned only when the widget is created.
        if(!spriteList.ContainsKey(data.Id))
        {
            var sprite = NGUITools.AddWidget<UISprite>(imageObj);
            sprite.atlas = spriteAtlas;
            spriteList.Add(data.Id, sprite);
        }
        var img = spriteList[data.Id];
        
        img.enabled = true;
        img.spriteName = data.FileName;
        // Sizes the widget to the sprite's native pixels before the entry's own scale is set on
        // the transform.
        img.MakePixelPerfect();
        img.pivot = data.Pivot;
        img.transform.localPosition = data.Pos;
        img.transform.localScale = data.Scale;
        img.color = data.RgbaColor;
        // Depth counts up from the background, so Depth 2 draws two levels above bgTexture.
        img.depth = bgTexture.depth + data.Depth;
        
        // Actions start one after another; only ForceWait actions hold up the ones after them and
        // the next entry.
        foreach (var actionData in data.ActionList)
        {
            foreach (var times in PlayAction(img.gameObject, actionData))
            {
                yield return times;
            }
        }
    }
    
    private IEnumerable PlayTexture(StoryInfo.IStoryData tempData)
    {
        var data = (StoryInfo.TextureData)tempData;
        // Texture widgets are created once per Id under imageObj and then reconfigured by each
        // entry with that Id.
        if(!imgTextures.ContainsKey(data.Id))
        {
            var tex = NGUITools.AddWidget<UITexture>(imageObj);
            imgTextures.Add(data.Id, tex);
        }
        var img = imgTextures[data.Id];
        
        img.enabled = true;
        SetTexture2D(img, data.FileName);
        img.MakePixelPerfect();
        img.pivot = data.Pivot;
        img.transform.localPosition = data.Pos;
        img.transform.localScale = data.Scale;
        img.color = data.RgbaColor;
        img.depth = bgTexture.depth + data.Depth;
        
        foreach (var actionData in data.ActionList)
        {
            foreach (var times in PlayAction(img.gameObject, actionData))
            {
                yield return times;
            }
        }
    }

    /// <summary>
    /// Waits Time seconds, swaps the sprite name or the texture, then restores the earlier scale.
    /// It clears the force-wait flag only when its caller set it.
    /// </summary>
    private IEnumerator PlayActionChangeImg(GameObject actionObj, StoryInfo.ActionChangeImg actionData, bool forceWaiting)
    {
        if(actionData.Time > 0)
        {
            yield return new WaitForSeconds(actionData.Time);
        }
        
        UISprite sprite = actionObj.GetComponent<UISprite>();
        if (sprite != null)
        {
            Vector3 scale = actionObj.transform.localScale;
            sprite.spriteName = actionData.FileName;
            sprite.MakePixelPerfect();
            //画像変更時にズレ対策
            sprite.transform.localScale = scale;
        }
        else
        {
            UITexture texture = actionObj.GetComponent<UITexture>();
            if (texture != null)
            {
                SetTexture2D(texture, actionData.FileName);
                Vector3 scale = actionObj.transform.localScale;
                texture.MakePixelPerfect();
                //画像変更時にズレ対策
                texture.transform.localScale = scale;
            }
        }
        if(forceWaiting)
        {
            _isForceWaiting = false;
        }
    }
    
    private IEnumerable PlayAction(GameObject actionObj, StoryInfo.ActionData actionData)
    {
        switch (actionData.Type) {
            case StoryInfo.ActionType.ChangeColor:
                StoryInfo.ActionChangeColor cAction = (StoryInfo.ActionChangeColor)actionData;
                // With ForceWait, the loop spins until the tween's finish callback calls
                // StopWaiting; without it, the tween runs while the story moves on.
                if (cAction.ForceWait)
                {
                    _isForceWaiting = true;
                    TweenColor.Begin(actionObj, cAction.Time, cAction.ToRgbaColor).SetOnFinished(StopWaiting);
                    while (_isForceWaiting)
                    {
                        yield return null;
                    }
                }
                else
                {
                    TweenColor.Begin(actionObj, cAction.Time, cAction.ToRgbaColor);
                }
                break;

            case StoryInfo.ActionType.Move:
                StoryInfo.ActionMove mAction = (StoryInfo.ActionMove)actionData;
                if (mAction.ForceWait)
                {
                    _isForceWaiting = true;
                    LeanTween.moveLocal(actionObj, mAction.ToPosition, mAction.Time).setEase(mAction.CurveType).setOnComplete(StopWaiting);
                    while (_isForceWaiting)
                    {
                        yield return null;
                    }
                    // Snaps to the exact target after the tween completes.
                    actionObj.transform.localPosition = mAction.ToPosition;
                }
                else
                {
                    LeanTween.moveLocal(actionObj, mAction.ToPosition, mAction.Time).setEase(mAction.CurveType);
                }
                break;

            case StoryInfo.ActionType.Scale:
                StoryInfo.ActionScale sAction = (StoryInfo.ActionScale)actionData;
                if (sAction.ForceWait)
                {
                    _isForceWaiting = true;
                    LeanTween.scale(actionObj, sAction.ToScale, sAction.Time).setEase(sAction.CurveType).setOnComplete(StopWaiting);
                    while (_isForceWaiting)
                    {
                        yield return null;
                    }
                    actionObj.transform.localScale = sAction.ToScale;
                }
                else
                {
                    LeanTween.scale(actionObj, sAction.ToScale, sAction.Time).setEase(sAction.CurveType);
                }
                break;

            case StoryInfo.ActionType.Shake:
                var shakeAction = (StoryInfo.ActionShake)actionData;
                if (actionData.ForceWait) _isForceWaiting = true;
                // Shake and ChangeImg run as coroutines on the container, and those coroutines
                // clear the flag themselves when ForceWait is set.
                container.StartCoroutine(ShakeObj(actionObj, shakeAction.ShakeX, shakeAction.ShakeY, shakeAction.Time, actionData.ForceWait));
                while (_isForceWaiting) yield return null;
                break;

            case StoryInfo.ActionType.ChangeImg:
                StoryInfo.ActionChangeImg cImg = (StoryInfo.ActionChangeImg)actionData;
                if (actionData.ForceWait) _isForceWaiting = true;
                container.StartCoroutine(PlayActionChangeImg(actionObj, cImg, actionData.ForceWait));
                while (_isForceWaiting) yield return null;
                break;
        }
    }
    
    private void StopWaiting()
    {
        _isForceWaiting = false;
    }
    
    /// <summary>
    /// Each frame the object is moved from its starting position by a random integer offset.
    /// Integer Random.Range excludes its maximum, so x = 3 gives offsets from -3 to 2. The shake
    /// stops early if the object is destroyed, and the start position is restored at the end.
    /// </summary>
    private IEnumerator ShakeObj(GameObject actionObj, int x, int y, float time, bool forceWaiting)
    {
        var pos = actionObj.transform.localPosition;
        while (time > 0 && actionObj)
        {
            time -= Time.smoothDeltaTime;
            actionObj.transform.localPosition = pos + new Vector3(UnityEngine.Random.Range(-x, x), UnityEngine.Random.Range(-y, y), 0);
            yield return null;
        }
        if (actionObj)
        {
            actionObj.transform.localPosition = pos;
        }
        if(forceWaiting)
        {
            StopWaiting();
        }
    }

    private IEnumerable PlayBalloonText(StoryInfo.IStoryData tempData, Dictionary<int, string> textData)
    {
        var data = (StoryInfo.BalloonTextData)tempData;
        if (!chatBalloons.ContainsKey(data.Id))
        {
            // One balloon is created per Id from the prefab under balloonObj and given the
            // background depth, common atlas, font and this story's text map.
            var newBalloon = NGUITools.AddChild(balloonObj, chatBalloonPref.gameObject).GetComponent<StoryChatBalloon>();
            newBalloon.Init(bgTexture.depth, commonAtlas, font, textData);
            chatBalloons.Add(data.Id, newBalloon);
        }
        var balloon = chatBalloons[data.Id];

        balloon.Show(data);

        foreach (var actionData in data.ActionList)
        {
            foreach (var times in PlayAction(balloon.gameObject, actionData))
            {
                yield return times;
            }
        }
    }

    private IEnumerable PlayText(StoryInfo.IStoryData tempData, Dictionary<int, string> textData)
    {
        var data = (StoryInfo.TextData)tempData;
        if (!labels.ContainsKey(data.Id))
        {
            // Labels are created once per Id, with a fixed depth 11 above the background and free
            // resizing to fit the text.
            var label = NGUITools.AddWidget<UILabel>(labelObj);
            label.trueTypeFont = font;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.depth = bgTexture.depth + 11;
            labels.Add(data.Id, label);
        }
        var textLabel = labels[data.Id];
        
        textLabel.enabled = true;
        textLabel.pivot = data.LabelData.Pivot;
        textLabel.transform.localScale = Vector3.one;
        textLabel.transform.localPosition = data.LabelData.LocalPos;
        textLabel.fontSize = data.LabelData.FontSize;
        textLabel.color = data.LabelData.FontColor;

        float length = 0;
        float spd = 20.0f;
        // Throws if TextId is not in this story's text map.
        string text = textData[data.LabelData.TextId];

        // Typewriter reveal at 20 characters per second in 0.1-second steps, or 2 characters per
        // step. A 5-character text shows 0, 2 and 4 characters and then the full text after about
        // 0.3 seconds.
        while(length < text.Length)
        {
            textLabel.text = text.Substring(0, (int)length);
            yield return new WaitForSeconds(0.1f);
            length += spd * 0.1f;
        }
        textLabel.text = text;

        foreach (var actionData in data.ActionList)
        {
            foreach (var times in PlayAction(textLabel.gameObject, actionData))
            {
                yield return times;
            }
        }
    }
    
    /// <summary>
    /// Blind fades in a black overlay over 0.2 seconds. ClearBlind fades it back out but leaves the
    /// sprite enabled. Flash runs on its own coroutine, so the story does not wait for it.
    /// </summary>
    private void PlayEvent(StoryInfo.IStoryData tempData)
    {
        var eventData = (StoryInfo.EventData)tempData;
        switch (eventData.Type) {
            case StoryInfo.EventData.EventType.None:
                break;
            case StoryInfo.EventData.EventType.Flash:
                container.StartCoroutine(Flash());
                break;
            case StoryInfo.EventData.EventType.Blind:
                flashBg.enabled = true;
                flashBg.color = Color.black;
                flashBg.alpha = 0;
                TweenAlpha.Begin(flashBg.gameObject, 0.2f, 1);
                break;
            case StoryInfo.EventData.EventType.ClearBlind:
                TweenAlpha.Begin(flashBg.gameObject, 0.2f, 0);
                break;
        }
    }
    
    /// <summary>
    /// Pulses a white overlay for 0.3 seconds. Alpha changes by 15 per second and reverses each
    /// time it reaches 1 or 0, which gives about 2.25 rises and falls before the overlay is
    /// disabled.
    /// </summary>
    private IEnumerator Flash()
    {
        flashBg.enabled = true;
        flashBg.color = new Color(1, 1, 1, 1);
        flashBg.alpha = 0;
        float spd = 15;
        float time = 0.3f;
        
        while (time > 0)
        {
            time -= Time.smoothDeltaTime;
            flashBg.alpha = Mathf.Clamp(flashBg.alpha + spd * Time.smoothDeltaTime, 0, 1);
            if (flashBg.alpha == 0 && spd < 0 || flashBg.alpha == 1 && spd > 0)
            {
                spd = -spd;
            }
            yield return null;
        }
        flashBg.enabled = false;
    }

#endregion

    /// <summary>
    /// True when the left mouse button was pressed this frame or any touch began this frame, so a
    /// held finger counts only once.
    /// </summary>
    private bool IsTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            return true;
        }
        if (Input.touchCount == 0)
        {
            return false;
        }
        foreach (var touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends playback at once through Hide, then detaches OnDialogEnd before calling it so that it
    /// runs only once.
    /// </summary>
    public void Skip()
    {
        Hide();
        if (CutInDialogController.Instance.OnDialogEnd != null)
        {
            var callBack = CutInDialogController.Instance.OnDialogEnd;
            CutInDialogController.Instance.OnDialogEnd = null;
            callBack();
        }
    }
}
