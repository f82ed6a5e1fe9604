/*
 * Each fixed update reads the NGUI widget's draw-call render queue and puts every child renderer
 * just in front of or just behind it.
 */
using UnityEngine;
using UniLinq;

public class RenderQueueModifier : MonoBehaviour
{
	public UIWidget target;
	public RenderType renderType;
	public bool isOrderByZ;
	public int targetRenderQueue;
	private Renderer[] _renderers;
	private int _lastQueue;
	private int _childCount;
	
    void Awake ()
    {
		// Gathered once in Awake and sorted by world z ascending; later children are not included.
		_renderers = GetComponentsInChildren<Renderer>().ToList().OrderBy(l => l.transform.position.z).ToArray();
		_childCount = _renderers.Length;
	}
		
	public void Set(UIWidget widget, RenderType type)
	{
		target = widget;
		renderType = type;
	}

	public void Set(UIWidget widget)
	{
		target = widget;
	}
	
    void FixedUpdate ()
    {
        if (target == null || target.drawCall == null)
			return;
		
		int r = target.drawCall.renderQueue;
		targetRenderQueue = target.drawCall.renderQueue;
        // For example, queue 3000 with Front and 3 renderers gives 3004. With isOrderByZ they get
        // 3003, 3002 and 3001 in z order. Back gives 2999.
        r += renderType == RenderType.Front ? _childCount + 1 : -1;

		if(_lastQueue != r)
		{
			_lastQueue = r;
			
			foreach(var render in _renderers)
			{
				if(render != null)
				{
					if(isOrderByZ)
						_lastQueue--;
					
					render.material.renderQueue = _lastQueue; 
				}
			}
		}
    }
}
