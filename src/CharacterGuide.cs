/*
 * Keeps an arrow at the screen edge pointing toward a target that is off screen. Setting
 * TargetTransform picks the camera that renders the target's layer. Setting Type shows the enemy
 * or gift visuals. refreshGuide, called each frame by the manager, hides the arrow or places and
 * turns it, and needs UICamera already set.
 */
using UnityEngine;

public enum GuideType
{
	EnemyGuide,
	GiftGuide,
}

public class CharacterGuide : MonoBehaviour 
{	
	public GameObject gameObjectEenmyGuide;

	public Transform transformGift;
	public GameObject gameObjectGiftGuide;

	protected GameObject _MyGameObject;
	public GameObject MyGameObject 
	{ 
		get {
			if(_MyGameObject == null)
			{
				_MyGameObject = gameObject;
			}
			
			return _MyGameObject;
		}
	}
	
	protected Transform _MyTransform;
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

	private Camera targetCamera;
	protected Transform _TargetTransform;
	public Transform TargetTransform
	{ 
		get {
			return _TargetTransform;
		}
		set
		{
			_TargetTransform = value;
			
			// Clearing the target also hides the guide, which is how the manager hands it back to
			// its pool.
			if(_TargetTransform == null)
			{
				targetCamera = null;
				MyGameObject.SetActive(false);
			}
			else
			{
				targetCamera = NGUITools.FindCameraForLayer(TargetTransform.gameObject.layer);
			}
		}
	}

	protected GuideType _Type = GuideType.EnemyGuide;
	public GuideType Type
	{
		get{
			return _Type;
		}
		set{
			_Type = value;
			if(_Type == GuideType.EnemyGuide)
			{
				gameObjectEenmyGuide.SetActive(true);
				gameObjectGiftGuide.SetActive(false);
				transformGift.gameObject.SetActive(false);
			}
			else
			{
				gameObjectEenmyGuide.SetActive(false);
				gameObjectGiftGuide.SetActive(true);
				transformGift.gameObject.SetActive(true);
			}
		}
	}
	
	protected Camera _UICamera;
	public Camera UICamera 
	{ 
		get {
			return _UICamera;
		}
		set
		{
			_UICamera = value;
		}
	}

	public void refreshGuide()
	{
		// targetCamera is only assigned together with a non-null target, so the null check has to
		// run first.
		if( null == TargetTransform || IsTargetOutOfSight(TargetTransform, targetCamera.transform) )
		{
			MyGameObject.SetActive(false);
			return;
		}

		float x = Screen.width/2;
		float y = Screen.height/2;
		Vector3 screenPos = targetCamera.WorldToScreenPoint(TargetTransform.position);

		Vector2 dis = new Vector2(screenPos.x- x, screenPos.y- y);
		// Angle in degrees between straight up and a screen corner; for a 1920x1080 screen,
		// atan(960/540) is about 60.6.
		float halfScreenAngle = Mathf.Atan(x / y)*180/Mathf.PI;
		
		// Only a target whose projected point falls outside the screen gets an arrow; a visible
		// target hides it.
		if( dis.y > y || dis.x < -x || dis.x > x || dis.y < -y )
		{
			Vector2 dir = new Vector2(0, 1.0f);
			float angle = Vector2.Angle(dir, dis);
			float newX, newY;
			// Directions within halfScreenAngle of vertical meet the top or bottom edge, the
			// others meet a side edge. For example, dis (0, 1000) gives angle 0, so newY is 540
			// and newX is 0, which is the top centre.
			if(angle < halfScreenAngle || angle > 180 - halfScreenAngle)
			{
				newY = y;
				newX = (y * Mathf.Tan(angle*Mathf.PI/180));
			}
			else
			{
				newX = x;
				newY = x / Mathf.Tan(angle*Mathf.PI/180);
			}

			// Vector2.Angle has no sign, so the sign is restored here: targets on the right turn
			// the arrow clockwise, and the edge point is flipped into the same quadrant as dis.
			if( dis.x > 0 )
			{
				angle *= -1;
			}
			if( dis.x * newX < 0 )
			{
				newX *= -1;
			}
			if( dis.y * newY < 0 )
			{
				newY *= -1;
			}

			Vector3 srcWP = MyTransform.position;
			Vector3 newWP = UICamera.ScreenToWorldPoint( new Vector3(newX + x, newY + y, 0.0f) );

			MyTransform.position = new Vector3( newWP.x, newWP.y, srcWP.z );
			MyTransform.localRotation = Quaternion.Euler(0, 0, angle);
			if(Type == GuideType.GiftGuide)
			{
				// Counter-rotating the gift icon keeps it upright while the arrow turns.
				transformGift.localRotation = Quaternion.Euler(0, 0, -angle);
			}

			MyGameObject.SetActive(true);
		}
		else
		{
			MyGameObject.SetActive(false);
		}
	}

	protected bool IsTargetOutOfSight(Transform target, Transform cameraTransform)
	{
		return IsOutOfSight(Quaternion.LookRotation(target.position - cameraTransform.position));
	}

	public bool IsOutOfSight(Quaternion rot)
	{
		Vector3 v = rot.eulerAngles;

		v.x = OperationController.NormalizeAngle(v.x);
		v.y = OperationController.NormalizeAngle(v.y);
	
		// Each test compares the normalized pitch or yaw of the camera-to-target direction with a
		// limit. The limit comes from OperationController's origin rotation, widened by the target
		// camera's field of view; passing any limit counts as out of sight.
		if( MinDownAngle < v.x )
		{
			return true;
		}

		if( MaxUpAngle > v.x )
		{
			return true;
		}

		if( MaxYawAngle < v.y )
		{
			return true;
		}

		if( MinYawAngle > v.y )
		{
			return true;
		}

		return false;
	}

	private float MinDownAngle
	{
		get { return OperationController.Instance.getOriginEuler().x + StaticData.DownPitchAngle + targetCamera.fieldOfView; }
	}
	
	private float MaxUpAngle
	{
		get { return OperationController.Instance.getOriginEuler().x - StaticData.UpPitchAngle - targetCamera.fieldOfView; }
	}
	
	private float MaxYawAngle
	{
		get { return OperationController.Instance.getOriginEuler().y + StaticData.RightYawAngle + targetCamera.fieldOfView; }
	}

	private float MinYawAngle
	{
		get { return OperationController.Instance.getOriginEuler().y - StaticData.LeftYawAngle - targetCamera.fieldOfView; }
	}
}
