/*
 * Shows one dialog from DataController.Dialogs a line per click. At the end it restores the main
 * BGM outside battle, clears CutInDialogController's dialog state, destroys itself and calls
 * OnDialogEnd once. StartDialog must run first, and outside battle it also sets the dialog music.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Json 대화(DataController.Dialogs) 를 한 줄씩 보여준다. 화면을 누르면 다음 줄, 끝나면 CutInDialogController 의 콜백.
/// </summary>
public class JsonDialogMananger : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel textLabel;

    private List<DialogInfo> _dialogs;
    private int _index;

    public void StartDialog(int dialogId, int bgmId)
    {
        if (SceneController.Instance.CurrentScene != Scene.Battle)
        {
            // bgmId counts from 1: 1 plays dialogBGM[0], and 0 or less stops the BGM.
            if (bgmId > 0)
            {
                AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.dialogBGM[bgmId - 1], 0, true, CommonValue.dialogBgmVolume);
            }
            else
            {
                AudioController._instance.Stop(AudioType.Bgm);
            }
        }

        // The dialog needs at least one line, since ShowDialog reads index 0 at once.
        _dialogs = DataController.Instance.Dialogs[dialogId];
        _index = 0;

        NGUITools.SetActive(gameObject, true);
        ShowDialog();
    }

    void ShowDialog()
    {
        nameLabel.text = _dialogs[_index].Name;
        textLabel.text = _dialogs[_index].Text;
    }

    void OnClick()
    {
        _index++;

        if (_index < _dialogs.Count)
        {
            ShowDialog();
        }
        else
        {
            Hide();
        }
    }

    void Hide()
    {
        if (SceneController.Instance.CurrentScene != Scene.Battle)
        {
            AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.mainBGM, 0, true, 1f);
        }

        CutInDialogController.Instance.onDialog = false;
        CutInDialogController.Instance.jsonDialog = null;
        Destroy(gameObject);

        if (CutInDialogController.Instance.OnDialogEnd != null)
        {
            // The callback is cleared before it runs, so a callback that starts a new dialog and
            // sets a new OnDialogEnd keeps it.
            var callBack = CutInDialogController.Instance.OnDialogEnd;
            CutInDialogController.Instance.OnDialogEnd = null;
            callBack();
        }
    }
}
