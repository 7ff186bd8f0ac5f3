/*
 * Serializable pair of a main model and its guide shader.
 */
using UnityEngine;
using System;

[Serializable]
public class ModelPaire
{
	public GameObject MainModel;
	public Shader GuideShader;
}
