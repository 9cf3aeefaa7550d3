/*
 * Looks up the device's country by downloading JSON from an IP geolocation service and hands the
 * result to a callback as a Country. The URL comes from an environment variable when one is set.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class CountryUtils
{
	public static void GetCountryInformation(Action<Country> callback)
	{
		Loom.Download(Environment.GetEnvironmentVariable("COUNTRY_SERVICE_URL") ?? "http://ip-api.com/json", null, result => {
			Country country = new Country();

			// On a failed download the callback still fires, with an empty Country whose status is
			// null, so IsValid is false.
			if(!result.HasError)
			{
				Dictionary<string, object> json = Json.Deserialize(result.value) as Dictionary<string, object>;
				country.LoadFromDictionary(json);
			}

			if(callback != null)
				callback(country);
		});
	}
}

public class Country : ISerializable
{
	public string status;
	public string country;
	public string countryCode;
	public string city;

	public bool IsValid { get{ return status == "success"; } }

	public Dictionary<string, object> Save()
	{
		return this.SimpleSerialize();
	}

	public void Load(Dictionary<string, object> data)
	{
		this.LoadFromDictionary(data);
	}
}
