/*
 * Writes the first rows of the shared ranking into the bestScores texts, each row split at '@'
 * into name and points.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerButtons : MonoBehaviour {

	public static int numLevel = 1;
	public Text[] bestScores = new Text[0];

	//---Show the ranking rows "name@points"
	public void FillBestScores(){
		for(int i = 0; i < bestScores.Length && i < ConnectionScore.scores.Count; i++)
		{
			string[] row = ConnectionScore.scores[i].Split('@');
			bestScores[i].text = row[0] + " " + row[1];
		}
	}
}
