/*
 * Groups a field's ads with its field and weather type names.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldProperties {

	public FieldAds ADS;
	public string FIELD_TYPE;
	public string WEATHER_TYPE;

}
