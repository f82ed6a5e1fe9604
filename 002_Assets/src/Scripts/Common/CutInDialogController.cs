/*
 * Keeps one persistent dialog controller alive across scene loads and routes each dialog request
 * to a JSON or XML dialog manager, creating the matching prefab child on first use. StartDialog
 * records the type, id and BGM id, sets onDialog, and stores OnDialogEnd. For XML dialogs, the end
 * callback first resets and hides the scene's screen block and clears onDialog, then runs the
 * caller's callback.
 */
using UnityEngine;
using System;

public class CutInDialogController : MonoBehaviour
{
    public static CutInDialogController Instance;

    private System.Action _onDialogEnd;

    public Action onClickScreenAction;

    public bool onDialog;

    public XmlDialogManager xmlDialog;
    public JsonDialogMananger jsonDialog;

    private DialogDataType _currentDialogType;

    public DialogDataType CurrentDialogType
    {
        get { return _currentDialogType; }
        set { _currentDialogType = value; }
    }

    private int _currentDialogId;
    public int CurrentDialogId
    {
        get { return _currentDialogId; }
        set { _currentDialogId = value; }
    }

    private int _currentBgmId;
    public int CurrentBgmId
    {
        get { return _currentBgmId; }
        set { _currentBgmId = value; }
    }

    public Action OnDialogEnd
    {
        get { return _onDialogEnd; }
        set { _onDialogEnd = value; }
    }
    /// <summary>
    /// The first instance becomes Instance and survives scene changes; a later one removes only
    /// this component. OnDialogEnd starts as a no-op, but StartDialog overwrites it.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            if (Instance != this)
                Destroy(this);
        }

        OnDialogEnd = () => { return; };
    }

    public void StartDialog(DialogDataType dialogDataType, int id, int bgmId = 0, System.Action callBack = null)
    {
        CurrentDialogType = dialogDataType;
        CurrentDialogId = id;
        CurrentBgmId = bgmId;
        OnDialogEnd = callBack;
        onDialog = true;

        switch (dialogDataType)
        {
            case DialogDataType.Json:
                if(jsonDialog == null)
                {
                    jsonDialog = NGUITools.AddChild(this.gameObject, Resources.Load("Prefab/Common/JsonDialogPrefab") as GameObject).GetComponent<JsonDialogMananger>();
                }

                jsonDialog.StartDialog(id, bgmId);
                break;
            case DialogDataType.Xml:
                // This replaces the stored callback rather than adding to it. The += then appends
                // the caller's callback, which runs after the cleanup; a null callBack adds
                // nothing.
                OnDialogEnd = () => 
                {
                    SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
                    SceneController.Instance.screenBlock.enabled = false;
                    onDialog = false;
                };
                OnDialogEnd += callBack;

                if (xmlDialog == null)
                {
                    xmlDialog = NGUITools.AddChild(this.gameObject, Resources.Load("Prefab/Common/XmlDialogPrefab") as GameObject).GetComponent<XmlDialogManager>();
                }
                xmlDialog.LoadData(id, bgmId);
                break;
        }
    }
}
