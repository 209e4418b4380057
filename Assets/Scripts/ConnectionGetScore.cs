using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Fetches the ranking into its own static list. ManagerButtons.FillBestScores reads
/// ConnectionScore.scores instead of this list.
/// </summary>
public class ConnectionGetScore : MonoBehaviour {

	private const string DRADEVEX_URL = "http://apps.adservice.example/sdk/game.php";
	public static List<string> scores = new List<string>();
	public delegate void Succes();	
	public Succes OnSucces;
	public delegate void Fail(string error);
	public Fail OnFail;

	// Use this for initialization
	void Start () {
		// The method is invoked by name one second after Start, so renaming GetScores breaks this
		// without a compile error.
		Invoke("GetScores", 1f);
	}

	public void GetScores(){
		WWWForm form = new WWWForm(); // here you create a new form connection
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("token", "YOUR_API_TOKEN");
		form.AddField("ranking","1"); // your parameter and the variable
		form.AddField("get","1"); // your parameter and the variable

		form.AddField("name",DataManager.savedGames.NAME);
		form.AddField("token",DataManager.savedGames.TOKEN);
		byte[] rawData = form.data;
		// You pass the address of the php file and the form to the WWW creator        
		WWW www = new WWW(DRADEVEX_URL, rawData , headers );
		StartCoroutine(WaitForRequest( www ) );
	}

	// wait until the download is done and get the feedback (or to catch the WWW errors)
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			ParseJSON( www );
		} else 
		{		
			// The error text passed is always empty.
			OnFail(string.Empty);
		}
	}

	private void ParseJSON( WWW response )
	{
		// A missing key, a wrong type or unparsable text throws here. The catch swallows it, so
		// neither OnSucces nor OnFail runs.
		try{
			var loadJsonDict = Json.Deserialize( response.text ) as Dictionary<string, object>;
			string status = (string) loadJsonDict["status"];		

			if( status.Equals("ok"))
			{
				// The old rows are kept unless status is "ok".
				scores.Clear();
				foreach( Dictionary<string, object> row in (List<object>) loadJsonDict["ranking"])
					scores.Add(row["nombre"]+"@"+row["points"]);
				if( OnSucces != null)
					OnSucces();
			}
		}catch{}
	}
}
