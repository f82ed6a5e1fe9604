/*
 * Draws a colored aura around a monster texture with front and back sprite animations, or for
 * indices 6 and 7 swaps them for a preloaded effect prefab parented to the monster. SetAura is the
 * entry point: it picks colors or starts SetAuraEffect, and it records the index so the next call
 * can tell whether an existing effect clone can be reused. Update keeps the two sprites layered
 * one depth above and below the monster.
 */
using System.Collections;
using UnityEngine;

public class Aura : MonoBehaviour
{
  #region Inspector

  public UISpriteAnimation front;
  public UISpriteAnimation back;
  public UITexture monster;

  #endregion

  #region Field

  private int _frameCount;
  public GameObject clonedAuraEffect;
  private int _auraIndex;

  #endregion

  #region Monobehaviour

  private int skipFrames = 30;

  private void Awake ()
  {
    // Enlarges the aura to 110% in x and y so it extends past the monster's outline.
    transform.localScale = new Vector3 (1.1f, 1.1f, 1.0f);
  }

  private void Update ()
  {
    if (_frameCount++ > skipFrames)
    {
      return;
    }

    _frameCount = 0;
    // The front sprite sits one depth above the monster texture and the back sprite one below, so
    // the aura sandwiches the monster even when its depth changes.
    front.Sprite.depth = monster.depth + 1;
    back.Sprite.depth = monster.depth - 1;
  }

  #endregion

  #region Public

  public void SetAura (int index)
  {
    if (index > 0)
    {
      // type1: red
      // type2: blue
      // type3: green
      front.namePrefix = "Sprite_FrontOra_";
      front.Reset ();
      back.namePrefix = "Sprite_BackOra_";
      back.Reset ();
      switch (index)
      {
case 1:
                    front.Sprite.color = new Color32 (228, 51, 42, 255);
                    back.Sprite.color = new Color32 (183, 40, 33, 255);
                    break;
case 2:
                    front.Sprite.color = new Color32 (27, 183, 255, 255);
                    back.Sprite.color = new Color32 (99, 220, 255, 255);
                    break;
case 3:
                    front.Sprite.color = new Color32 (64, 243, 148, 255);
                    back.Sprite.color = new Color32 (23, 206, 96, 255);
                    break;
case 4:
                    front.Sprite.color = new Color32 (255, 168, 0, 255);
                    back.Sprite.color = new Color32 (255, 200, 81, 255);
                    break;
case 5:
                    front.Sprite.color = new Color32 (129, 63, 171, 255);
                    back.Sprite.color = new Color32 (103, 43, 141, 255);
                    break;
        case 6:
        case 7:
          // Indices 6 and 7 hide the sprite aura. The coroutine is started on ResourceController
          // because Unity cannot start coroutines on an inactive GameObject such as this one.
          gameObject.SetActive (false);
          // A clone made for a different index is destroyed and the new one is loaded. A clone for
          // the same index is just reactivated.
          if (clonedAuraEffect == null)
          {
            ResourceController.Instance.StartCoroutine (SetAuraEffect (index));
          }
          else if (index != _auraIndex)
          {
            Destroy (clonedAuraEffect);
            ResourceController.Instance.StartCoroutine (SetAuraEffect (index));
          }
          else
          {
            clonedAuraEffect.SetActive (true);
          }
          break;
      }

      // Colored indices 1 to 5 hide any leftover effect clone and show the sprites again.
      if (index < 6)
      {
        if (clonedAuraEffect != null)
        {
          clonedAuraEffect.SetActive (false);
        }
        gameObject.SetActive (true);
      }
    }
    else
    {
      if (clonedAuraEffect != null)
      {
        clonedAuraEffect.SetActive (false);
      }
      gameObject.SetActive (false);
    }

    // Stored last, so the comparison above uses the previous call's index.
    _auraIndex = index;
  }

  private IEnumerator SetAuraEffect (int index)
  {
    // Waits until the effect, named for example AuraEffect_006 for index 6, has finished
    // preloading before reading it from the Effects table.
    foreach (var _ in
             ResourceController.Instance.PreLoadEffect ("AuraEffect_" + index.ToString ("000")))
    {
      yield return _;
    }

    clonedAuraEffect =
      NGUITools.AddChild (monster.gameObject,
                          ResourceController.Instance.Effects[
                            "AuraEffect_" + index.ToString ("000")]);
    // The clone takes the monster's render queue and layer so it draws alongside the monster
    // texture.
    clonedAuraEffect.GetComponent<RenderQueueModifier> ().Set (monster);
    clonedAuraEffect.transform.SetLayersRecursively (monster.gameObject.layer);
    clonedAuraEffect.SetActive (true);
  }

  #endregion
}
