/*
 * Once enabled, fades a material from white to black in timed steps, then turns this component
 * off; that deactivates the object and sets the material back to white.
 */
using UnityEngine;
using System.Collections;

public class DarkenMaterialToDisable : MonoBehaviour
{
		public Material FadeMaterial;
		public int UpdateFrequency = 4;
		private float _colorValue = 1f;
		public float FadeOverTime = 1f;
		private Color _color;
		public float DelayBeforeAction = 0;		
		private float _update;
		private GameObject _gameobject;
		private float _colorDeduction;

		void Awake ()
		{
				// An UpdateFrequency of 4 gives one step every 4/60 s; with FadeOverTime 1, each
				// step removes about 0.067, so the fade takes about 15 steps.
				_update = (float)Mathf.Clamp (UpdateFrequency, 1, 100) / 60f;
				_colorDeduction = _update / FadeOverTime;
				_gameobject = gameObject;
		}

		void OnEnable ()
		{
				_gameobject.active = true;
				StartCoroutine (FadeToDisable ());
		}

		IEnumerator FadeToDisable ()
		{
				_colorValue = 1f;
				while (FadeMaterial.color.r > 0) {
						_colorValue -= _colorDeduction;
						FadeMaterial.color = new Color (_colorValue, _colorValue, _colorValue, 1f);
						yield return new WaitForSeconds (_update);
				}
				enabled = false;
		}

		void OnDisable ()
		{
		
				if (enabled)
						return;
				_gameobject.active = false;
				FadeMaterial.color = Color.white;
		}
	
}
