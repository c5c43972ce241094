/*
 * Puts advertising images on the field's ad boards. installAds keeps the given FieldAds and pairs
 * each of its non-null names with the board at the same position in adsObjList. Each name resolves
 * to a PNG under the app's persistent data folder. The file is read from disk once and then served
 * from an in-memory cache keyed by the name.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour {
	
	public FieldAds fieldAds;
	public List<GameObject> adsObjList = new List<GameObject>();
	private Hashtable savedAds = new Hashtable();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void installAds(FieldAds ads)
	{
		if (ads != null) {
			fieldAds = ads;

			// A1 through A14 map to list slots 0 through 13, so the list needs a board for the
			// highest slot with a name; a null name leaves that board as it is.
			if (fieldAds.A1 != null) setADTexture (adsObjList[0], fieldAds.A1);
			if (fieldAds.A2 != null) setADTexture (adsObjList[1], fieldAds.A2);
			if (fieldAds.A3 != null) setADTexture (adsObjList[2], fieldAds.A3);
			if (fieldAds.A4 != null) setADTexture (adsObjList[3], fieldAds.A4);
			if (fieldAds.A5 != null) setADTexture (adsObjList[4], fieldAds.A5);
			if (fieldAds.A6 != null) setADTexture (adsObjList[5], fieldAds.A6);
			if (fieldAds.A7 != null) setADTexture (adsObjList[6], fieldAds.A7);
			if (fieldAds.A8 != null) setADTexture (adsObjList[7], fieldAds.A8);
			if (fieldAds.A9 != null) setADTexture (adsObjList[8], fieldAds.A9);
			if (fieldAds.A10 != null) setADTexture (adsObjList[9], fieldAds.A10);
			if (fieldAds.A11 != null) setADTexture (adsObjList[10], fieldAds.A11);
			if (fieldAds.A12 != null) setADTexture (adsObjList[11], fieldAds.A12);
			if (fieldAds.A13 != null) setADTexture (adsObjList[12], fieldAds.A13);
			if (fieldAds.A14 != null) setADTexture (adsObjList[13], fieldAds.A14);
		}
	}

	private void setADTexture(GameObject adObj, String textureName)
	{
		Texture tex = obtainAdTexture (textureName);
		MeshRenderer[] renderers = adObj.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renderers)
		{
			// When no texture was found the renderers keep their material; reading
			// renderer.material gives each renderer its own material instance.
			if (tex != null) renderer.material.mainTexture = tex;
		}
	}

	private Texture obtainAdTexture(string textureName)
	{
		// For the name "banner" this is <persistentDataPath>/ads/banner.png.
		String filePath = Application.persistentDataPath + "/ads/" + textureName + ".png";

		/* Retrieving from cache */
		if (savedAds.ContainsKey(textureName)) return (Texture) savedAds[textureName];

		/* Loading from local storage */
		Texture texture = loadTextureFromDirectory (filePath);
		// Only successful loads are cached, so a missing file is looked for again on every call.
		if (texture != null) savedAds.Add(textureName, texture);
		return texture;

	}

	private Texture loadTextureFromDirectory(string textureFullPath ) 
	{
		Texture2D tex;
		if(File.Exists(textureFullPath))
		{
			PreferencesController.log ("[ADS] Texture loaded: " + textureFullPath);
			byte[] fileData = File.ReadAllBytes(textureFullPath);
			// LoadImage resizes the texture to the decoded image, so the starting 1x1 size does
			// not last.
			tex = new Texture2D(1, 1);
			tex.LoadImage (fileData); 
			return tex;

		} else {
			PreferencesController.log ("[ADS] Error loading texture: " + textureFullPath);
			return null;

		}
	}
}
