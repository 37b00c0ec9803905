/*
 * Looks up the player's country code once from a JSON web service and stores it in PlayerPrefs.
 * The code is then mapped to a group number from 0 to 5, by which of six fixed lists contains it.
 * The lookup runs only while isCountry is 0; a failed request or a missing code leaves it at 0, so
 * the next Start tries again. getActivity separately caches the Android current activity.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class PlayerInfo
{
	public string country_code;

	public static PlayerInfo CreateFromJSON (string jsonString)
	{
		return JsonUtility.FromJson<PlayerInfo> (jsonString);
	}
}

public class GeoIP : MonoBehaviour
{

	private AndroidJavaObject activity;

	public string country_code;

	/// <summary>
	/// Kept in PlayerPrefs, so the value survives restarts; it stays empty until a lookup succeeds.
	/// </summary>
	public static string countryCode {
		get { return PlayerPrefs.GetString ("countryCode", string.Empty); }
		set { PlayerPrefs.SetString ("countryCode", value); }
	}

	public static int countryNumber {
		// Defaults to group 1 before any lookup, the same value code() falls back to.
		get { return PlayerPrefs.GetInt ("countryNumber", 1); }
		set { PlayerPrefs.SetInt ("countryNumber", value); }
	}

	public static int isCountry {
		get { return PlayerPrefs.GetInt ("isCountry", 0); }
		set { PlayerPrefs.SetInt ("isCountry", value); }
	}

	private void Start ()
	{
		if (isCountry == 0) {
			StartCoroutine ("country");
		}
	}

	private IEnumerator country ()
	{
		// The request is disposed of at the end of this block; the coroutine resumes once the
		// request completes.
		using (WWW www = new WWW (url)) {
			yield return www;
			if (string.IsNullOrEmpty (www.error)) {
				if (PlayerInfo.CreateFromJSON (www.text).country_code != null) {
					// countryCode is stored before code() runs, because code() reads it back.
					countryCode = PlayerInfo.CreateFromJSON (www.text).country_code.ToString ();
					countryNumber = code ();

					isCountry = 1;

					// Written to disk at once, so the lookup is not repeated.
					PlayerPrefs.Save ();
				}
			}
		}
	}

	private string[] countryArray0 = new string[] {
		"CH",
		"NO",
		"LU",
		"SE",
		"KW",
		"US",
		"IS",
		"DE",
		"FI",
		"NL",
		"JP",
		"GB",
		"SM",
		"AT",
		"DK",
		"BN",
		"FR",
		"SA",
		"CA",
		"NZ",
		"IT",
		"IL",
		"SG",
		"KR",
		"BE",
		"AU",
		"ES",
		"IE"
	};

	private string[] countryArray1 = new string[] {
		"AE",
		"CY",
		"ZA",
		"BH",
		"QA",
		"PT",
		"HK",
		"CL",
		"MO",
		"BR",
		"JM",
		"TR",
		"MX",
		"CZ",
		"EE",
		"AG",
		"SC",
		"GL",
		"MT",
		"PA",
		"AR",
		"GQ",
		"PL",
		"MU",
		"BB",
		"IQ",
		"HU",
		"CN",
		"HR",
		"SI",
		"SK",
		"LC",
		"PR",
		"BW",
		"LB",
		"CR",
		"ID",
		"UY",
		"LT",
		"LV",
		"RU",
		"PE",
		"BG"
	};

	private string[] countryArray2 = new string[] {
		"NA",
		"TW",
		"NG",
		"BD",
		"MD",
		"BA",
		"PH",
		"MV",
		"RS",
		"OM",
		"SD",
		"JO",
		"CO",
		"ME",
		"KZ",
		"KE",
		"FJ",
		"AL",
		"RO",
		"MN",
		"MA",
		"MK",
		"TH",
		"AZ",
		"DM",
		"IR"
	};

	private string[] countryArray3 = new string[] {
		"DZ",
		"AO",
		"TN",
		"BZ",
		"MR",
		"AM",
		"GT",
		"BY",
		"LK",
		"EC",
		"SV",
		"TM",
		"GH"
	};

	private string[] countryArray4 = new string[] {
		"LY",
		"GD",
		"DO",
		"MM",
		"MY",
		"ET",
		"UZ",
		"GE",
		"VN",
		"IN",
		"KG",
		"LA"
	};

	private string[] countryArray5 = new string[] {
		"SR",
		"UA",
		"DJ",
		"SN",
		"HN",
		"CM",
		"BI",
		"BO",
		"TJ",
		"NP",
		"KH",
		"HT",
		"CV",
		"RW",
		"MZ",
		"VE",
		"TD",
		"GW",
		"LS",
		"ZM",
		"TZ",
		"ML",
		"LR",
		"UG",
		"MG",
		"BT",
		"AF",
		"CD",
		"SB",
		"GM",
		"TL",
		"CG",
		"MW",
		"ZW"
	};

	/// <summary>
	/// Returns the index of the first list that contains countryCode, compared without regard to
	/// case; a code found in no list gives 1. Example: "us" matches "US" in the first list and
	/// gives 0.
	/// </summary>
	private int code ()
	{
		StringComparison comp = StringComparison.InvariantCultureIgnoreCase;

		for (int i = 0; i < countryArray0.Length; i++) {
			if (countryCode.Equals (countryArray0 [i], comp)) {
				return 0;
			}
		}

		for (int i = 0; i < countryArray1.Length; i++) {
			if (countryCode.Equals (countryArray1 [i], comp)) {
				return 1;
			}
		}

		for (int i = 0; i < countryArray2.Length; i++) {
			if (countryCode.Equals (countryArray2 [i], comp)) {
				return 2;
			}
		}

		for (int i = 0; i < countryArray3.Length; i++) {
			if (countryCode.Equals (countryArray3 [i], comp)) {
				return 3;
			}
		}

		for (int i = 0; i < countryArray4.Length; i++) {
			if (countryCode.Equals (countryArray4 [i], comp)) {
				return 4;
			}
		}

		for (int i = 0; i < countryArray5.Length; i++) {
			if (countryCode.Equals (countryArray5 [i], comp)) {
				return 5;
			}
		}

		return 1;
	}

	[SerializeField] private string url = "freegeoip.net/json/";

	public AndroidJavaObject getActivity ()
	{
		// Fetched once through UnityPlayer's static currentActivity and reused after that.
		if (activity == null) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		}

		return activity;
	}
}
