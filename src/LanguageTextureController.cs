using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the textures of the sprite managers' materials to the chosen language. Each material
/// type is one sprite sheet, drawn once per language.
/// </summary>
public class LanguageTextureController : MonoBehaviour
{
	private static LanguageTextureController _instance;

	/// <summary>
	/// Lazily finds the controller placed in the scene; null if there is none.
	/// </summary>
	public static LanguageTextureController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LanguageTextureController)) as LanguageTextureController;
			}
			return _instance;
		}
	}

	[System.Serializable]
	public class MaterialType
	{
		/// <summary>
		/// The sheet in each language, indexed by SpeedBlazersSettings.Language.
		/// </summary>
		public Texture[] LanguageTextures;
	}

	public MaterialType[] MaterialTypes;

	private Dictionary<Material, MaterialType> _spriteMaterials = new Dictionary<Material, MaterialType>();

	// A scene starts in the chosen language.
	void Start()
	{
		AssignMaterialTypesSpriteManager();
		ChangeSpriteManagerTextures(SpeedBlazersSettings.Language);
	}

	/// <summary>
	/// Finds the materials the sprite managers in the scene draw with, each with the type whose
	/// sheet it shows in any language. A fade gives a manager its own copy of its material, so
	/// this runs again before every change.
	/// </summary>
	public void AssignMaterialTypesSpriteManager()
	{
		_spriteMaterials.Clear();
		foreach (Renderer spriteManager in FindObjectsOfType(typeof(Renderer)))
		{
			foreach (Material material in spriteManager.sharedMaterials)
			{
				foreach (MaterialType type in MaterialTypes)
				{
					if (System.Array.IndexOf(type.LanguageTextures, material.mainTexture) != -1)
					{
						_spriteMaterials[material] = type;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows every assigned material's sheet in the given language.
	/// </summary>
	public void ChangeSpriteManagerTextures(int language)
	{
		foreach (KeyValuePair<Material, MaterialType> spriteMaterial in _spriteMaterials)
		{
			spriteMaterial.Key.mainTexture = spriteMaterial.Value.LanguageTextures[language];
		}
	}
}
