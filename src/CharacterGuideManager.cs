/*
 * Pools CharacterGuide arrows under this object and keeps one active guide per tracked character.
 * The first Instance access finds the scene's manager and builds five hidden guides.
 * addGuideCharacter takes a guide from the pool, removeGuideCharacter clears its target and
 * returns it, and Update refreshes every active guide each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CharacterGuideManager : MonoBehaviour {

	protected GameObject _guidePrefab;
	
	protected Transform _MyTransform;
	
	protected Camera _UICamera;
	
	protected List<CharacterGuide> guides = new List<CharacterGuide>();
	
	protected Dictionary<Transform, CharacterGuide> currentGuides = new Dictionary<Transform, CharacterGuide>();
	
	protected static CharacterGuideManager _inst = null;
	public static CharacterGuideManager Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType(typeof(CharacterGuideManager)) as CharacterGuideManager;
				
				_inst.init();
			}
			
			return _inst;
		}
	}
	
	private void OnDestroy()
	{
		// Clearing the static lets a later Instance access find and initialize a new manager.
		_inst = null;
	}
	
	public GameObject CharacterGuidePrefab
	{
		get
		{
			if( null == _guidePrefab )
			{
				_guidePrefab = Resources.Load<GameObject>("UI/Gwp/CharacterGuide");
			}
			
			return _guidePrefab;
		}
	}
	
	public Transform MyTransform
	{
		get {
			if(_MyTransform == null)
			{
				_MyTransform = transform;
			}
			
			return _MyTransform;
		}
	}
	
	public Camera UICamera
	{
		get
		{
			if( null == _UICamera )
			{
				_UICamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}
			
			return _UICamera;
		}
	}
	
	protected void init()
	{
		for( int index = 0, maxCount = 5; index < maxCount; index++ )
		{
			CharacterGuide guide = createGuide();
			
			guides.Add(guide);
		}
	}
	
	private CharacterGuide createGuide()
	{
		GameObject temp = Instantiate(CharacterGuidePrefab) as GameObject;
		CharacterGuide guide = temp.GetComponent<CharacterGuide>();
		
		// Setting parent keeps the world position, so the prefab's local position is saved and
		// restored to keep its placement relative to this object.
		var pos = guide.transform.localPosition;
		guide.MyTransform.parent = MyTransform;
		guide.transform.localPosition = pos;
		guide.MyTransform.localScale = Vector3.one;
		guide.UICamera = this.UICamera;
		guide.MyGameObject.SetActive(false);
		return guide;
	}
	
	public CharacterGuide getCharacterGuide()
	{
		CharacterGuide guide = null;
		
		// Takes from the front of the free list and builds a new guide when the list is empty, so
		// the number of guides can grow past the first five.
		if( guides.Count > 0 )
		{
			guide = guides[0];
			guides.RemoveAt(0);
		}
		else
		{
			guide = createGuide();
		}
		
		return guide;
	}
	
	public void addGuideCharacter(Transform characterTransform, GuideType guideType)
	{
		CharacterGuide guide = getCharacterGuide();
		guide.TargetTransform = characterTransform;
		guide.Type = guideType;
		// Dictionary.Add throws if this character already has a guide.
		currentGuides.Add(characterTransform, guide);
	}
	/// <summary>
	/// The guide points at checkTargetTransform but is keyed by characterTransform, so
	/// changeGuideTarget and removeGuideCharacter must be given the character.
	/// </summary>
	public void addGuideCharacter(Transform characterTransform, Transform checkTargetTransform, GuideType guideType)
	{
		CharacterGuide guide = getCharacterGuide();
		guide.TargetTransform = checkTargetTransform;
		guide.Type = guideType;
		currentGuides.Add(characterTransform, guide);
	}
	
	public void changeGuideTarget(Transform characterTransform, Transform checkTargetTransform)
	{
		currentGuides[ characterTransform ].TargetTransform = checkTargetTransform;
	}

	public void removeGuideCharacter(Transform characterTransform)
	{
		// The indexer throws KeyNotFoundException for a character that has no guide.
		CharacterGuide guide = currentGuides[ characterTransform ];
		guide.TargetTransform = null;
		
		currentGuides.Remove(characterTransform);

		guides.Add(guide);
	}
	
	protected void Update () {
		
		if( currentGuides.Count > 0 )
		{
			List<CharacterGuide> list = new List<CharacterGuide>(currentGuides.Values.ToArray());
			var maxCount = list.Count;
			for( int index = 0; index < maxCount; index++ )
			{
				list[index].refreshGuide();
			}
		}
	}
}
