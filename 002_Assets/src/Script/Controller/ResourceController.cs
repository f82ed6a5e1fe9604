/*
 * Keeps one persistent instance that loads and caches resources: effect prefabs from asset bundles
 * or Resources/Effect, PNG textures read from files under the persistent data path, NGUI atlases
 * from Resources/Atlas and voice clips from Resources/GameSound. Bundle base paths and effect
 * versions are filled in through the exposed dictionaries before effects load. Effects and
 * textures stay cached until ClearScene, while atlases stay for the object's life.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 리소스 관리: 에셋번들로 받는 이펙트, 인트로에서 받아 풀어둔 텍스쳐(zip), Resources 의 아틀라스와 음성.
/// </summary>
public class ResourceController : MonoBehaviour
{
    public static ResourceController Instance;

    public enum TextureType
    {
        BaseType,
    }

    public enum EtcAtlas
    {
        Common,
        Equipment,
        EquipmentThumb,
        Formation,
    }

    // 인트로에서 받은 텍스쳐 zip 을 푸는 곳 (TexturePath/TextureType)
    public static string TexturePath
    {
        get { return Path.Combine(Application.persistentDataPath, "Texture"); }
    }

    // 텍스쳐 zip 의 비밀번호 (zip 은 암호 없이 만든다)
    public static readonly string PPP = string.Empty;

    private Dictionary<ResourceMainCategory, string> _assetBundleUrlPath = new Dictionary<ResourceMainCategory, string>();
    private Dictionary<ResourceMainCategory, Dictionary<int, int>> _assetBundlesVersions = new Dictionary<ResourceMainCategory, Dictionary<int, int>>();
    /// <summary>
    /// An effect listed here loads as a bundle with this version, and an unlisted one loads from
    /// Resources/Effect.
    /// </summary>
    private Dictionary<string, int> _effectBundleVersions = new Dictionary<string, int>();
    private Dictionary<string, GameObject> _effects = new Dictionary<string, GameObject>();
    private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
    private Dictionary<string, UIAtlas> _atlases = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// The first instance becomes Instance and survives scene loads, while a later copy destroys
    /// its own object.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // A copy destroyed in Awake also runs this, and the check keeps the surviving Instance.
        if (Instance != null && Instance.Equals(this))
        {
            Instance = null;
        }
    }

    #region Effect
    /// <summary>
    /// 이펙트 에셋번들을 받아 Effects 에 넣는다. 번들이 없으면 null 이 들어간다.
    /// </summary>
    public IEnumerable PreLoadEffect(string effectName)
    {
        // A cached null counts too, so a missing or failed effect is not retried until ClearScene.
        if (_effects.ContainsKey(effectName))
        {
            yield break;
        }

        if (!_effectBundleVersions.ContainsKey(effectName))
        {
            // 번들로 받지 않은 이펙트는 Resources/Effect 의 프리팹을 쓴다 (없으면 null).
            _effects[effectName] = Resources.Load("Effect/" + effectName) as GameObject;
            yield break;
        }

        // The URL is the Effect base path plus the name and .unity3d, so the base path must end
        // with its separator. A changed version makes Unity fetch the bundle again instead of
        // using its cache.
        WWW www = WWW.LoadFromCacheOrDownload(string.Format("{0}{1}.unity3d", _assetBundleUrlPath[ResourceMainCategory.Effect], effectName), _effectBundleVersions[effectName]);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error + ":" + www.url);
            _effects[effectName] = null;
            yield break;
        }

        _effects[effectName] = www.assetBundle.Load(effectName, typeof(GameObject)) as GameObject;
        www.assetBundle.Unload(false);
    }

    public IEnumerator PreLoadEffects(List<string> effectNames)
    {
        foreach (string effectName in effectNames)
        {
            // PreLoadEffect returns IEnumerable, so each one is walked here and its steps are
            // re-yielded, and effects download one after another.
            foreach (object step in PreLoadEffect(effectName))
            {
                yield return step;
            }
        }
    }

    public void MakeEffect(string effectName, Vector3 position = default(Vector3), GameObject parent = null)
    {
        // A cached effect spawns before this returns, since StartCoroutine runs to the first yield
        // at once, while one that must download appears later.
        StartCoroutine(MakingEffect(effectName, position, parent));
    }

    private IEnumerator MakingEffect(string effectName, Vector3 position, GameObject parent)
    {
        foreach (object step in PreLoadEffect(effectName))
        {
            yield return step;
        }

        // Null covers an unlisted effect with no Resources prefab, a failed download and a bundle
        // lacking the asset.
        if (_effects[effectName] == null)
        {
            yield break;
        }

        // With a parent the position is local to it, and without one it is a world position.
        if (parent == null)
        {
            GameObject effect = Instantiate(_effects[effectName]) as GameObject;
            effect.transform.position = position;
        }
        else
        {
            GameObject effect = NGUITools.AddChild(parent, _effects[effectName]);
            effect.transform.localPosition = position;
        }
    }
    #endregion

    #region Texture
    // TexturePath/BaseType/{fileName}.png
    private Texture2D LoadTexture(string fileName)
    {
        // For example, Monster_007 reads TexturePath/BaseType/Monster_007.png, and a missing file
        // gives null.
        string path = Path.Combine(Path.Combine(TexturePath, TextureType.BaseType.ToString()), fileName + ".png");
        if (!File.Exists(path))
        {
            Debug.LogWarning("texture not found : " + path);
            return null;
        }

        // LoadImage replaces the 1024x1024 starting size with the PNG's own size.
        Texture2D texture = new Texture2D(1024, 1024, TextureFormat.RGBA4444, false);
        texture.LoadImage(File.ReadAllBytes(path));
        texture.name = fileName;
        return texture;
    }

    private Texture2D GetTexture(string fileName)
    {
        // A null from a missing file is cached too and stays until ClearScene.
        if (!_textures.ContainsKey(fileName))
        {
            _textures.Add(fileName, LoadTexture(fileName));
        }

        return _textures[fileName];
    }

    public Texture2D GetActMap(string path)
    {
        return GetTexture(path);
    }

    public Texture2D MakeEtcTexture(string textureName)
    {
        return GetTexture(textureName);
    }

    public Texture2D MakeBattleBackgroundTexture(int index)
    {
        // The index is padded to three digits: 7 gives BattleBackground_007, while 1234 stays
        // BattleBackground_1234.
        return GetTexture("BattleBackground_" + index.ToString("000"));
    }

    public void SetMonsterTexture(UITexture target, int spriteIndex)
    {
        target.mainTexture = spriteIndex < 0 ? null : GetTexture("Monster_" + spriteIndex.ToString("000"));
    }

    public void SetMonsterSpiritTexture(UITexture target, int spiritIndex)
    {
        target.mainTexture = GetTexture("Spirit_" + spiritIndex.ToString("000"));
    }

    // 호출하는 쪽이 이전 텍스쳐를 Destroy 하므로 매번 새로 읽는다.
    public void SetDetailTexture(UITexture target, int index)
    {
        target.mainTexture = LoadTexture("MonsterDetail_" + index.ToString("000"));
    }
    #endregion

    #region Atlas, Sound
    // Resources/Atlas/{name}
    private UIAtlas GetAtlas(string atlasName)
    {
        if (!_atlases.ContainsKey(atlasName))
        {
            GameObject atlasObject = Resources.Load("Atlas/" + atlasName) as GameObject;
            // A missing prefab, or one without UIAtlas, is cached as null, and ClearScene leaves
            // this cache alone.
            _atlases.Add(atlasName, atlasObject == null ? null : atlasObject.GetComponent<UIAtlas>());
        }

        return _atlases[atlasName];
    }

    public UIAtlas GetEtcAtlas(EtcAtlas atlas)
    {
        return GetAtlas(atlas.ToString());
    }

    // 몬스터 썸네일은 100개씩 한 아틀라스 (MonsterThumb_0 : Thumb_000 ~ Thumb_099)
    public UIAtlas GetMonsterThumbAtlas(int thumbIndex)
    {
        // Integer division picks the atlas: 0 to 99 give MonsterThumb_0, and 250 gives
        // MonsterThumb_2.
        return GetAtlas("MonsterThumb_" + (thumbIndex / 100));
    }

    public AudioClip GetVoiceClip(string clipName)
    {
        return Resources.Load("GameSound/" + clipName) as AudioClip;
    }
    #endregion

    /// <summary>
    /// 다음 씬으로 넘어가기 전에 불러둔 이펙트와 텍스쳐를 놓는다.
    /// </summary>
    public IEnumerable ClearScene()
    {
        _effects.Clear();
        _textures.Clear();

        // The caller waits for the unload by iterating this, and only assets that nothing still
        // references are freed.
        yield return Resources.UnloadUnusedAssets();
    }

    #region Properties
    public Dictionary<ResourceMainCategory, string> AssetBundleUrlPath
    {
        get { return _assetBundleUrlPath; }
    }

    public Dictionary<ResourceMainCategory, Dictionary<int, int>> AssetBundlesVersions
    {
        get { return _assetBundlesVersions; }
    }

    public Dictionary<string, int> EffectBundleVersions
    {
        get { return _effectBundleVersions; }
    }

    public int AssetBundleTotalCount { get; set; }

    public Dictionary<string, GameObject> Effects
    {
        get { return _effects; }
    }
    #endregion
}
