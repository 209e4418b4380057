using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AntiFraud : MonoBehaviour {

	public const string P_PREFS = "P_PREFS";

	private static string URL_POSTBACK = "http://apps.adservice.example/sdk/postback.php";
	public static string ANTIFRAUD_EVENT_1 = "1";
	public static string ANTIFRAUD_EVENT_2 = "2";
	public static string ANTIFRAUD_EVENT_3 = "3";

	public static string ANTIFRAUD_EVENT_1_NAME = "JUGADOR CONFIGURADO";
	public static string ANTIFRAUD_EVENT_2_NAME = "TERMINA PRIMERA PELEA";
	public static string ANTIFRAUD_EVENT_3_NAME = "ENTRA EL SEGUNDO DIA";


	public void PostRequestFraud(string event_num)
	{
		// Set up the table of HTTP headers.
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("token", "YOUR_API_TOKEN");

		//---Cache webservice stuff
		WWWForm form = new WWWForm(); 
		form.AddField("setPix","1");
		// An empty string is sent when no pixel value has been stored under P_PREFS.
		form.AddField("pixel", PlayerPrefs.GetString(P_PREFS,string.Empty));
		form.AddField("idEvent",event_num);
		//Configure after publish to google or/and iOS app
		form.AddField("idapp","YOUR_APP_ID");
		byte[] formData = form.data;

		//---Start POST method to send information of config app parameters and score
		WWW www = new WWW(URL_POSTBACK, formData, headers);
		StartCoroutine(WaitForRequest(www,event_num));
	}


	/// <summary>
	/// Waits for the POST to finish; only a response without an error reaches OnSuccesResponse, so
	/// failures store nothing.
	/// </summary>
	private IEnumerator WaitForRequest(WWW www, string event_num)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			OnSuccesResponse( www, event_num);
		}
	}
	
	private void OnSuccesResponse (WWW www, string event_num)
	{
		FlurryManager.SendFlurryEventUnity( event_num);
		// Marks the event as delivered, using the event number as both key and value.
		PlayerPrefs.SetString( event_num, event_num);
	}

	private void OnFailResponse (string error)
	{

	}

}
