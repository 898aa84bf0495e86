// Stand-in for 2D Toolkit (see README.md): a sprite collection holds sprite definitions by name only (there is no art); it draws nothing.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name = "";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	// Stand-in behaviour (tk2d logs "not found" instead): a name the collection lacks is added as a
	// blank definition, so looking up any name succeeds and SetSprite(name) always works.
	public int GetSpriteIdByName(string name)
	{
		if (name == null)
		{
			name = "";
		}
		if (spriteDefinitions == null)
		{
			spriteDefinitions = new tk2dSpriteDefinition[0];
		}
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		tk2dSpriteDefinition[] grown = new tk2dSpriteDefinition[spriteDefinitions.Length + 1];
		Array.Copy(spriteDefinitions, grown, spriteDefinitions.Length);
		tk2dSpriteDefinition added = new tk2dSpriteDefinition();
		added.name = name;
		grown[spriteDefinitions.Length] = added;
		spriteDefinitions = grown;
		return grown.Length - 1;
	}
}
