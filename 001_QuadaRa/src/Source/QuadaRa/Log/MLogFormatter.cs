/*
 * Serializable class with only an empty public constructor and no fields.
 */
using System;
using UnityEngine;

namespace QuadaRa
{
  [System.Serializable]
  public class MLogFormatter
  {
    public MLogFormatter() {

    }
  }
}
