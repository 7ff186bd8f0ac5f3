/*
 * Runs a short highlight on a list of models. Awake swaps each model's shader for its guide shader
 * and tints it red, storing the originals. Update bobs a pointer sprite for three seconds of game
 * time. finishGuide then restores the materials and shuts the effect down.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Original material state of one model, kept so finishGuide can undo the highlight.
/// </summary>
public class DefaultValue
{
	public MeshRenderer DefaultMeshRenderer;
	public Shader DefaultShader;
	public Color DefaultColor;
	public PingPongBase DefaultPingPongBase;
}

public class DummyGuide : MonoBehaviour 
{
	public Transform GuideSprit;
	public List<ModelPaire> ModelList;
	public float DistancePerTime = 0.5f;
	public float PingPongTime = 0.5f;
	private float totalGuideTime = 3;
	private float currentGuideTime = 0;
	
	private bool guideFinish = false;
	
	private Vector3 initPosition;
	private List<DefaultValue> defaultValues;
	
	protected void Awake()
	{	
		initPosition = GuideSprit.localPosition;
		defaultValues = new List<DefaultValue>();
		for(int count = ModelList.Count, index = 0; index < count; index++)
		{
			ModelPaire modelInfo = ModelList[index];
			DefaultValue value = new DefaultValue();
			value.DefaultMeshRenderer = modelInfo.MainModel.GetComponent<MeshRenderer>();
			value.DefaultShader = value.DefaultMeshRenderer.material.shader;
			value.DefaultColor = value.DefaultMeshRenderer.material.GetColor("_Color");
			value.DefaultPingPongBase = modelInfo.MainModel.GetComponent<PingPongBase>();
			value.DefaultMeshRenderer.material.shader = modelInfo.GuideShader;
			value.DefaultMeshRenderer.material.SetColor("_Color", Color.red);
			defaultValues.Add(value);
		}
	}

	protected void Update()
	{
		if(guideFinish)
		{
			return ;
		}
		
		currentGuideTime += GameTimer.Instance.DeltaTime;
		// PingPong runs between 0 and PingPongTime, so with the default values the sprite rises up
		// to 0.25 above its start and back.
		float time = Mathf.PingPong(currentGuideTime, PingPongTime);
		GuideSprit.localPosition = new Vector3(initPosition.x, initPosition.y + time * DistancePerTime, initPosition.z);
		
		if(currentGuideTime >= totalGuideTime)
		{
			finishGuide();
		}
	}
	
	public void finishGuide()
	{
		guideFinish = true;
		for(int count = defaultValues.Count, index = 0; index < count; index++)
		{
			DefaultValue value = defaultValues[index];
			value.DefaultMeshRenderer.material.shader = value.DefaultShader;
			value.DefaultMeshRenderer.material.SetColor("_Color", value.DefaultColor);
			// Models without a PingPongBase are skipped here.
			if(value.DefaultPingPongBase != null)
			{
				value.DefaultPingPongBase.enabled = false;
			}
		}
		GuideSprit.gameObject.SetActive(false);
		// finishGuide can also be called early; disabling the component stops Update.
		this.enabled = false;
	}
}
