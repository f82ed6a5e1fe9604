/*
 * Declares an abstract MonoBehaviour base whose subclasses supply a coroutine initializer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public abstract class BaseScene : MonoBehaviour
{
    public abstract IEnumerator InitScene(); 

}
