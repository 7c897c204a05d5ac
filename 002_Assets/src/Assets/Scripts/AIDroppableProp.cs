using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AIDroppableProp : ObjectBase
{
	/** Local space position of the prop. */
	public Vector3 defaultLocalPosition;
	
	/** Local space rotation of the prop. */
	public Quaternion defaultLocalRotation;
	 
	Transform myParent;
	
	public int defaultLayer = 13;
		
	/** Initializes the prop. */
	public void Awake()
	{
		useGUILayout = false;
		cachedTransform = transform;
		cachedGameObject = gameObject;
		myParent = cachedTransform.parent;
		defaultLocalPosition = cachedTransform.localPosition;
		defaultLocalRotation = cachedTransform.localRotation;
	}
	
	/** Drops the prop. */
	public void Drop()
	{
		collider.enabled = true;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.drag = 1f;
		rigidbody.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(20f, 35f), Random.Range(-1f, 1f)), ForceMode.Impulse);
		cachedTransform.parent = null;
		gameObject.layer = 14;
	}
	
	/** Resets the prop to it's initial position and rotation in local space. */
	public void Reset()
	{
		collider.enabled = false;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		cachedTransform.parent = myParent;
		cachedTransform.localPosition = defaultLocalPosition;
		cachedTransform.localRotation = defaultLocalRotation;
		gameObject.layer = defaultLayer;
	}
}
