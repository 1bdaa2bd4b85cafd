/*
 * Base for scene objects that carry a numeric id, a name and a cached transform. Lifecycle work
 * goes through the virtual ObjectAwake, ObjectStart, ObjectFixedUpdate and ObjectUpdate hooks, and
 * objectTransform is set only once ObjectStart runs.
 */
using UnityEngine;

public class BaseVisualObject : MonoBehaviour
{
	public Transform objectTransform;
	private int systemId;
	public int Id
	{
		get
		{
			return systemId;
		}

		set
		{
			systemId = value;
		}
	}

	private string objectName;
	public string ObjectName
	{
		get
		{
			return objectName;
		}

		set
		{
			objectName = value;
		}
	}
/*########## ########## ########## ##########*/
/*########## ########## ########## ##########*/
/*#region Event Functions*/
/*########## ########## ########## ##########*/
/*########## ########## ########## ##########*/
	public virtual void ObjectAwake()
	{ }

	public virtual void ObjectStart()
	{
		objectTransform = GetComponent<Transform>();
	}

	public virtual void ObjectFixedUpdate()
	{ }

	public virtual void ObjectUpdate()
	{ }

}
