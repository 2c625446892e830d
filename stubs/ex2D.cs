// Stands in for the ex2D sprite plug-in. Host: atlas = new exAtlas("name", ...); sprite.SetSprite(atlas, atlas.GetIndexByName("name"), false); sprite.width = W; sprite.height = H;
using System.Collections.Generic;
using UnityEngine;

namespace ex2D
{
	static class exNamespace {}
}

public class exAtlas
{
	public List<string> names = new List<string>();

	public exAtlas(params string[] pNames)
	{
		names.AddRange(pNames);
	}

	public int GetIndexByName(string pName)
	{
		return names.IndexOf(pName);
	}
}

public class exTextureInfo
{
	public string name = "";
}

public class exBitmapFont
{
	public int lineHeight = 48;
}

public class exSpriteBase : Renderer
{
	public Color color = Color.white;
	public float width = 100;
	public float height = 100;
	public Vector2 scale = new Vector2(1, 1);
}

public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public exTextureInfo textureInfo = new exTextureInfo();

	public void SetSprite(exAtlas pAtlas, int pIndex, bool pUseTextureOffset)
	{
		atlas = pAtlas;
		textureInfo = new exTextureInfo { name = pIndex >= 0 ? pAtlas.names[pIndex] : "" };
	}
}

public class exSpriteBorder : exSpriteBase {}

public class exSpriteFont : exSpriteBase
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
	public Color outlineColor = Color.black;
	public exBitmapFont fontInfo = new exBitmapFont();
}
