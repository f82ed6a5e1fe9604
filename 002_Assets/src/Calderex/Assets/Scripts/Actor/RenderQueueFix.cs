/*
 * In Awake, sets every material on each ParticleRenderer, then each MeshRenderer, under each set's
 * root to that set's RenderQueue value. Ticking updateForTest reapplies this once on the next
 * Update.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

[System.Serializable]
public class ParticleRendererSet
{
	public RenderQueue rednerQueue;
	public Transform particleRenderersRoot;
}

public class RenderQueueFix : MonoBehaviour
{
	public List<ParticleRendererSet> particleRendererSet;
	public bool updateForTest;
	
	void Awake()
	{
		for(int i = 0; i < particleRendererSet.Count; i++)
		{
			List<ParticleRenderer> pr = particleRendererSet[i].particleRenderersRoot.GetComponentsInChildren<ParticleRenderer>().ToList<ParticleRenderer>();		
			
			for(int j = 0; j < pr.Count; j++)
			{
				for(int k = 0; k < pr[j].renderer.materials.Length; k++)
				{
					// The enum's integer value is used directly as the queue number.
					pr[j].renderer.materials[k].renderQueue = (int)particleRendererSet[i].rednerQueue;
				}
			}
		}
		
		for(int i = 0; i < particleRendererSet.Count; i++)
		{
			List<MeshRenderer> pr = particleRendererSet[i].particleRenderersRoot.GetComponentsInChildren<MeshRenderer>().ToList<MeshRenderer>();		
			
			for(int j = 0; j < pr.Count; j++)
			{
				for(int k = 0; k < pr[j].renderer.materials.Length; k++)
				{
					pr[j].renderer.materials[k].renderQueue = (int)particleRendererSet[i].rednerQueue;
				}
			}
		}
	}
	
	void Update()
	{
		if( updateForTest)
		{
			// Cleared first so each tick reapplies only once.
			updateForTest = false;
			Awake();
		}
	}
}
