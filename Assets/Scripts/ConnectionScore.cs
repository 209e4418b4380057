/*
 * Posts the player's name, any saved token and a best score to the ranking endpoint, then uses an
 * ok reply to update the saved game and the shared scores list. SendData is the guarded entry
 * point that calls SendScore, and the request runs in a coroutine. A transport error goes to
 * OnFail. A reply parsed through MiniJSON stores the token and the position in
 * DataManager.savedGames, refills scores and then asks ManagerButtons to redraw the best scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ConnectionScore : MonoBehaviour {

	private const string DRADEVEX_URL = "http://apps.adservice.example/sdk/game.php";
	public static List<string> scores = new List<string>();
	public delegate void Succes();	
	public Succes OnSucces;
	public delegate void Fail(string error);
	public Fail OnFail;

	/// <summary>
	/// Posts only when a name is saved and Sum finds a positive score; otherwise nothing is sent
	/// and no callback fires.
	/// </summary>
	public void SendData () {
		if( !DataManager.savedGames.NAME.Equals("") && Sum() > 0)
		{			
			SendScore( DataManager.savedGames.NAME ,Sum());
		}
	}
	
	public void SendScore( string name, int score){
		
		WWWForm form = new WWWForm(); 
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("token", "YOUR_API_TOKEN");
		form.AddField("ranking","1");
		form.AddField("set","1");
		form.AddField("name",name);
		// A player without a stored token posts without one, and ParseJSON then keeps the token
		// the server returns.
		if( !DataManager.savedGames.TOKEN.Equals(""))
			form.AddField("token",DataManager.savedGames.TOKEN);		
		form.AddField("tot",score.ToString());
				
		byte[] rawData = form.data;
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
			OnFail(string.Empty);
		}
	}

	private void ParseJSON( WWW response )
	{
		// Any exception while reading the reply, such as a missing key, a failed cast or a
		// non-numeric pos, is swallowed. Fields already set stay changed, and FillBestScores is
		// not called.
		try{
			var loadJsonDict = Json.Deserialize( response.text ) as Dictionary<string, object>;
			string status = (string) loadJsonDict["status"];

			if( status.Equals("ok"))
			{
				// A token that is already saved is never overwritten by the reply.
				if( DataManager.savedGames.TOKEN.Equals(""))
					DataManager.savedGames.TOKEN = (string) loadJsonDict["token"];
				DataManager.savedGames.position = int.Parse((string) loadJsonDict["pos"]);

				List<object> _scores = (List<object>) loadJsonDict["ranking"];
				scores.Clear();
				// Keeps at most the first eight ranking rows, each stored as name@points; a
				// missing key leaves its part empty.
				for(int i =0; i<8 && i<_scores.Count; i++)
				{
					object n,p;
					((Dictionary<string, object>)_scores[i]).TryGetValue("nombre",out n);
					((Dictionary<string, object>)_scores[i]).TryGetValue("points",out p);
					scores.Add(n+"@"+p);
				}
				GameObject.Find("ManagerButtons").transform.GetComponent<ManagerButtons>().FillBestScores();
			}
		}catch{}
	}

	/// <summary>
	/// Takes the score of the highest level whose maximum is positive instead of adding levels up.
	/// With MAX_LVL_4 at 0 and MAX_LVL_3 at 120 it returns 120; with all four at 0 it returns 0.
	/// </summary>
	private int Sum (){
		int total = 0;

		if (DataManager.savedGames.MAX_LVL_4 > 0) {
			total = DataManager.savedGames.MAX_LVL_4;
		}else if (DataManager.savedGames.MAX_LVL_3 > 0) {
			total = DataManager.savedGames.MAX_LVL_3;
		}else if (DataManager.savedGames.MAX_LVL_2 > 0) {
			total = DataManager.savedGames.MAX_LVL_2;
		}else if (DataManager.savedGames.MAX_LVL_1 > 0) {
			total = DataManager.savedGames.MAX_LVL_1;
		}
	
		return total;
	}
}
