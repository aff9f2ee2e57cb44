/*
 * While enabled, shows each texture of the array on the target in turn, switching every three
 * seconds and wrapping around; each enable starts again from the first texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeTextureHelper : MonoBehaviour {

	public Texture2D[] textures;
	public UITexture TargetUI;
	private bool textureVisible=false;

	void OnEnable() {
		StartCoroutine(ChangeCoroutine());
	}

	void OnDisable() {
		StopAllCoroutines();
	}

	IEnumerator ChangeCoroutine() 
	{
		int id = 0;
		int arrayLength = textures.Length;
		while(true)
		{
			TargetUI.mainTexture = textures[id % arrayLength];
			id++;

			yield return new WaitForSeconds(3);
		}
	}

}
