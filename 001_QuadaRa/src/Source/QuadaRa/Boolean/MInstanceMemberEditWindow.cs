/*
 * Shows one edit item in a modal IMGUI window on its own GameObject. Show creates the object, adds
 * this component and subscribes to the item's CloseAction. The object is destroyed when the item
 * fires CloseAction, when X is pressed, or when no item is set. OnDestroy removes the subscription
 * so the item keeps no handler pointing at a destroyed window.
 */
using UnityEngine;

namespace QuadaRa
{
  public class MInstanceMemberEditWindow : MonoBehaviour
  {
    private MInstanceMemberEditItem _item;

    public static MInstanceMemberEditWindow Show(MInstanceMemberEditItem item) {
      GameObject windowObj = new GameObject("[QuadaRa MemberEditWindow]");
      MInstanceMemberEditWindow window = windowObj.AddComponent<MInstanceMemberEditWindow>();
      window.Init(item);
      return window;
    }

    private void Init(MInstanceMemberEditItem item) {
      _item = item;
      _item.CloseAction += CloseActionHandler;
    }

    private void CloseActionHandler() {
      // Unsubscribing before clearing _item leaves OnDestroy with nothing to detach.
      _item.CloseAction -= CloseActionHandler;
      _item = null;
      Destroy(gameObject);
    }

    private void OnGUI() {
      // Destroy takes effect only at the end of the frame, so OnGUI can still run after the item
      // was cleared; returning here keeps windowFuction from calling OnGUI on null.
      if(_item == null) {
        Destroy(gameObject);
        return;
      }
      QuadaRaSkinManager.SetDPI();

      GUI.skin = QuadaRaSkinManager.logViewerSkin;
      GUI.backgroundColor = QuadaRaSkinManager.grayColor;
      GUI.ModalWindow(1110, new Rect(5, 5, QuadaRaSkinManager.ModifyedSceneWidth - 10, 200), windowFuction, new GUIContent(string.Empty), "Box");
    }

    private void windowFuction(int id) {
      GUI.skin = QuadaRaSkinManager.logViewerSkin;
      GUI.backgroundColor = QuadaRaSkinManager.darkGrayColor;
      GUILayout.BeginHorizontal();
      GUILayout.Box("Edit Window", GUILayout.ExpandWidth(true), GUILayout.Height(22));
      GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
      if (GUILayout.Button("X", GUILayout.Width(30), GUILayout.Height(28)))
      {
        Destroy(gameObject);
      }
      GUILayout.EndHorizontal();

      _item.OnGUI();
    }

    private void OnDestroy() {
      if (_item != null) {
        _item.CloseAction -= CloseActionHandler;
        _item = null;
      }
    }
  }
}
