/*
 * Holds three member visibility flags, all on by default; Copy writes this object's flags into the
 * given style, not the other way round.
 */
using UnityEngine;

namespace QuadaRa
{
  public class MInstanceWindowStyle
  {
    public bool visiblePublic;
    public bool visiblePrivate;
    public bool visibleDeclareOnly;

    public MInstanceWindowStyle() {
      visiblePublic = true;
      visiblePrivate = true;
      visibleDeclareOnly = true;
    }

    public void Copy(MInstanceWindowStyle style) {
      style.visiblePublic = visiblePublic;
      style.visiblePrivate = visiblePrivate;
      style.visibleDeclareOnly = visibleDeclareOnly;
    }
  }
}
