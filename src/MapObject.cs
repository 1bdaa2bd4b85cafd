using Spine.Unity;
using UnityEngine;
using TMPro;

public class MapObject : MonoBehaviour
{
	public MapObjectData Data;
	public MapObjectType ObjectType;

	[Space(15)]
	public GameObject SpriteContainer;
	public SkeletonAnimation AnimationScript;
	public MeshRenderer Mesh;
	public TextMeshPro Label;

	bool _isVisible = true;
	public int GetObjectType()
	{
		return (int) Data.ObjectType;
	}
	void SetObjectType(MapObjectType type)
	{
		Data.ObjectType = type;
	}
	public Vector2 GetObjectPosition()
	{
		return transform.position;
	}
	public float GetObjectRotation()
	{
		// Unity returns this in 0–360, e.g. -90 set reads back as 270.
		return transform.localEulerAngles.z;
	}
	void SetRotation(float rotation)
	{
		transform.localEulerAngles = new Vector3(0f, 0f, rotation);
	}
	public Vector2 GetObjectScale()
	{
		return transform.localScale;
	}
	void SetObjectScale(Vector2 scale)
	{
		// Converting to Vector3 sets the z scale to 0.
		transform.localScale = new Vector2(scale.x,scale.y);
	}

	void SetId(int id)
	{
		Data.Id = id;
		
		if (Label != null) 
		{
			Label.text = id.ToString();
		}
	}

	void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}
	
	/// <summary>
	/// Stores this instance itself, so later SetId or SetObjectType calls change it.
	/// </summary>
	public void SetData(MapObjectData data)
	{
		Data = data;
		SetObjectScale(Data.Scale);
		SetRotation(Data.Rotation);
		SetPosition(Data.Position);
	}

	/// <summary>
	/// Acts only on a change; _isVisible starts true, so an initial true call does nothing. Null
	/// parts are skipped.
	/// </summary>
	public void SetVisibility(bool val)
	{
		if (_isVisible != val)
		{
			_isVisible = val;
			if (_isVisible)
			{
				if (AnimationScript != null)
				{
					AnimationScript.enabled = true;
				}

				if (SpriteContainer != null)
				{
					SpriteContainer.gameObject.SetActive(true);
				}

				if (Mesh != null)
				{
					Mesh.enabled = true;
				}
			}
			else
			{
				if (AnimationScript != null)
				{
					AnimationScript.enabled = false;
				}

				if (SpriteContainer != null)
				{
					SpriteContainer.gameObject.SetActive(false);
				}

				if (Mesh != null)
				{
					Mesh.enabled = false;
				}
			}
		}
		
		
	}
}
