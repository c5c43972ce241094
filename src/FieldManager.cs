/*
 * Applies a field type's look and physics at runtime and holds the ad slot strings parsed from
 * match JSON. setField loads the field texture by naming convention, then runs one setup per known
 * type. Each setup loads resources by path and mostly edits the shared ad_top_material asset, so
 * its changes reach every renderer using that material and remain until another setup overwrites
 * them. The pinball setup also starts endless colour-cycling coroutines on this component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// LitJson fills these by matching keys of the ADS object to the field names; slots absent from the
/// JSON stay null.
/// </summary>
[System.Serializable]
public class FieldAds {
	public string A1;
	public string A2;
	public string A3;
	public string A4;
	public string A5;
	public string A6;
	public string A7;
	public string A8;
	public string A9;
	public string A10;
	public string A11;
	public string A12;
	public string A13;
	public string A14;
}

public class FieldManager : MonoBehaviour {

	public FieldType fieldType			= FieldType.FIELD_CLASSIC;
	public GameObject fieldObject;
	public GameObject adsNorth;
	public GameObject adsSouth;
	public GameObject adsLocalNorth;
	public GameObject adsLocalSouth;
	public GameObject adsVisitingNorth;
	public GameObject adsVisitingSouth;
	public GameObject pinballBouncers;
	/// <summary>
	/// Set here only by setIceField, to 0.99; other field types keep the Inspector value.
	/// </summary>
	public float playersVelocityChangeRate;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setField(FieldType type) {
		fieldType								= type;
		// The path uses the lowercased enum name twice, e.g. FIELD_SAND loads
		// fields/field_sand/field_sand. A type matching none of the four branches below gets only
		// this texture.
		fieldObject.GetComponent<MeshRenderer>().material.mainTexture	= (Texture) Resources.Load("fields/" + type.ToString().ToLower() + "/" + type.ToString().ToLower(), typeof(Texture));

		if (type == FieldType.FIELD_CLASSIC)		{	setClassicField();		}
		if (type == FieldType.FIELD_SAND)			{	setSandField();			}
		if (type == FieldType.FIELD_PINBALL)		{	setPinballField();		}
		if (type == FieldType.FIELD_ICE)		{	setIceField();		}
	}

	void setClassicField()	{
		// Copies the classic ad material onto the shared ad material, replacing any colour or
		// texture that an earlier setup left on it.
		Material adMaterial				= (Material) Resources.Load("ads/ad_top_material", typeof(Material));
		Material fieldAdMaterial			= (Material) Resources.Load("fields/field_classic/ad_top_material", typeof(Material));

		adMaterial.mainTexture			= fieldAdMaterial.mainTexture;
		adMaterial.color				= fieldAdMaterial.color;
		adMaterial.shader				= fieldAdMaterial.shader;
	}

	private IEnumerator animateColorRange(Material material, Color[] colorRange, float timer)	{
		int currentColor			= 0;
		while (true) {
			float t = 0.0f;
			while (t < 1.0f) {
				t += Time.deltaTime * (1 / timer);
				// Each step lerps from colorRange[currentColor] to the next entry. t grows by
				// deltaTime/timer per step, but steps are 0.1 s apart: with timer 0.1 and a 0.02 s
				// frame, t rises by 0.2, so a pair takes five steps, about half a second.
				if (currentColor - 1 < colorRange.Length) {
					material.color	= Color.Lerp(colorRange[currentColor], colorRange[currentColor + 1], t);
				}
				yield return new WaitForSeconds(.1f);
			}
			currentColor++;
			// Wraps once the next index would pass the end: with six colours, pairs 0-1 to 4-5
			// play, then 0-1 again, and the black at both ends hides the wrap. The outer loop
			// never exits, so the coroutine runs until its object is disabled or destroyed.
			if (currentColor + 1 >= colorRange.Length) { currentColor = 0; }
		}
	}

	private IEnumerator colorAnimation(Material material, Color start, Color end, float timer)	{
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * (1 / timer);
			material.color	= Color.Lerp(start, end, t);
			yield return new WaitForSeconds(.1f);
		}
	}

	void setSandField()		{
		// Sand alone changes the field's physics material; its ads reuse the classic ad look.
		fieldObject.GetComponent<BoxCollider>().material	= (PhysicMaterial) Resources.Load("fields/field_sand/field_sand_material", typeof(PhysicMaterial));

		Material adMaterial				= (Material) Resources.Load("ads/ad_top_material", typeof(Material));
		Material fieldAdMaterial			= (Material) Resources.Load("fields/field_classic/ad_top_material", typeof(Material));

		adMaterial.mainTexture			= fieldAdMaterial.mainTexture;
		adMaterial.color				= fieldAdMaterial.color;
		adMaterial.shader				= fieldAdMaterial.shader;	
	}

	void setIceField()		{
		Material adMaterial				= (Material) Resources.Load("ads/ad_top_material", typeof(Material));
		Material fieldAdMaterial			= (Material) Resources.Load("fields/field_classic/ad_top_material", typeof(Material));

		adMaterial.mainTexture			= fieldAdMaterial.mainTexture;
		// Ice keeps the classic ad texture and shader but overrides the colour with blue.
		adMaterial.color				= Color.blue;
		adMaterial.shader				= fieldAdMaterial.shader;
		playersVelocityChangeRate		= 0.99f;
	}

	void setPinballField()	{
		// Replaces the texture that setField just loaded, because this runs after it.
		fieldObject.GetComponent<MeshRenderer>().material.mainTexture	= (Texture) Resources.Load("fields/field_pinball/pain", typeof(Texture));
		pinballBouncers.SetActive(true);
		adsNorth.GetComponent<BoxCollider>().material		= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		adsSouth.GetComponent<BoxCollider>().material		= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		adsLocalNorth.GetComponent<BoxCollider>().material	= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		adsLocalSouth.GetComponent<BoxCollider>().material	= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		adsVisitingNorth.GetComponent<BoxCollider>().material	= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));
		adsVisitingSouth.GetComponent<BoxCollider>().material	= (PhysicMaterial) Resources.Load("fields/field_pinball/field_pinball_material", typeof(PhysicMaterial));

		Material adMaterial				= (Material) Resources.Load("ads/ad_top_material", typeof(Material));
		Material fieldAdMaterial			= (Material) Resources.Load("fields/field_pinball/ad_top_pinball_material", typeof(Material));

		Material bounceMaterial				= (Material) Resources.Load("fields/field_pinball/bounce_material", typeof(Material));

		adMaterial.mainTexture			= fieldAdMaterial.mainTexture;
		adMaterial.color				= fieldAdMaterial.color;
		adMaterial.shader				= fieldAdMaterial.shader;

		Color[] colorRange = new Color[6];
		colorRange[0]					= Color.black;
		colorRange[1]					= Color.red;
		colorRange[2]					= Color.blue;
		colorRange[3]					= Color.magenta;
		colorRange[4]					= Color.cyan;
		colorRange[5]					= Color.black;
		// Each material gets its own coroutine; choosing pinball again starts two more, which
		// write to the same materials as the ones already running.
		StartCoroutine(animateColorRange(adMaterial, colorRange, .1f));
		StartCoroutine(animateColorRange(bounceMaterial, colorRange, .1f));
	}
}
