// Stand-in for 2D Toolkit (see README.md): sprites hold their state (collection, sprite id and name, colour, scale, flips, dimensions) and draw nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
	[SerializeField]
	private tk2dSpriteCollectionData collection;
	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
	[SerializeField]
	protected int _spriteId = 0;

	// A sprite with no collection gets a fresh empty one on first use, added as a component of
	// its own GameObject (so it needs no scene object of its own and a clone of the sprite carries it).
	public tk2dSpriteCollectionData Collection
	{
		get
		{
			if (collection == null)
			{
				collection = gameObject.AddComponent<tk2dSpriteCollectionData>();
			}
			return collection;
		}
		set
		{
			collection = value;
		}
	}

	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
		}
	}

	public Vector3 scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
		}
	}

	// As in tk2d, flipping is the sign of the scale on that axis.
	public bool FlipX
	{
		get
		{
			return _scale.x < 0.0f;
		}
		set
		{
			_scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x);
		}
	}

	public bool FlipY
	{
		get
		{
			return _scale.y < 0.0f;
		}
		set
		{
			_scale.y = value ? -Mathf.Abs(_scale.y) : Mathf.Abs(_scale.y);
		}
	}

	public int spriteId
	{
		get
		{
			return _spriteId;
		}
		set
		{
			_spriteId = value;
		}
	}

	// The definition of the current sprite; a blank one (name "") if the id is not in the collection.
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			tk2dSpriteDefinition[] definitions = Collection.spriteDefinitions;
			if (definitions != null && _spriteId >= 0 && _spriteId < definitions.Length && definitions[_spriteId] != null)
			{
				return definitions[_spriteId];
			}
			return new tk2dSpriteDefinition();
		}
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
	}

	public bool SetSprite(string spriteName)
	{
		_spriteId = Collection.GetSpriteIdByName(spriteName);
		return true;
	}

	// A null collection keeps the sprite's own (tk2d would throw).
	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (newCollection != null)
		{
			collection = newCollection;
		}
		_spriteId = newSpriteId;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		if (newCollection != null)
		{
			collection = newCollection;
		}
		return SetSprite(spriteName);
	}

	public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return collection == spriteCollection;
	}

	public void ForceBuild()
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField]
	private Vector2 _dimensions = new Vector2(50.0f, 50.0f);

	public Vector2 dimensions
	{
		get
		{
			return _dimensions;
		}
		set
		{
			_dimensions = value;
		}
	}
}
