/*
 * Sets the renderer material's texture offset and scale once on Awake, so the object shows a
 * chosen region of its texture.
 */
using System;
using UnityEngine;

[System.Serializable]
public partial class particleUV : MonoBehaviour {
	public Vector2 offsetUV;
	/// <summary>
	/// Defaults to one, so an unset scale leaves the texture's tiling unchanged.
	/// </summary>
	public Vector2 scaleUV = Vector2.one;
	public particleUV() {
	}
	public virtual void Awake() {
		// Reading material gives this renderer its own material instance, so other objects sharing
		// the material keep their UVs.
		this.gameObject.renderer.material.mainTextureOffset = offsetUV;
		this.gameObject.renderer.material.mainTextureScale = scaleUV;
	}

	public virtual void Main() {
	}
}
