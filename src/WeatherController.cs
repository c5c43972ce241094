/*
 * Switches on the scene object that matches the chosen weather.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeatherController : MonoBehaviour
{
	public WeatherType weather;
    public List<GameObject> weatherList = new List<GameObject> ();  
	public ArrayList weatherNamesList = new ArrayList();

	// Use this for initialization
	void Start ()
	{
		weatherNamesList.Add (WeatherType.WEATHER_SUNNY);
		weatherNamesList.Add (WeatherType.WEATHER_RAIN);
		weatherNamesList.Add (WeatherType.WEATHER_SNOW);
		weatherNamesList.Add (WeatherType.WEATHER_STORM);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void setWeather (WeatherType weatherType)
	{
		weather = weatherType;
		if (weather != WeatherType.WEATHER_SUNNY) {
			// Sunny is index 0 in weatherNamesList and has no object, so weatherList starts at
			// rain: rain gives 1 − 1 = 0, snow 1, storm 2.
			weatherList [weatherNamesList.IndexOf (weather) - 1].SetActive (true);
		}
	}
}
