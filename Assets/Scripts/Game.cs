using System;

//---Saved game, written and read by DataManager
[Serializable]
public class Game {

	public string NAME = string.Empty;
	public string TOKEN = string.Empty;
	public int position;
	/// <summary>
	/// Best score per level. ConnectionScore sends the highest-numbered level that is above zero.
	/// </summary>
	public int MAX_LVL_1;
	public int MAX_LVL_2;
	public int MAX_LVL_3;
	public int MAX_LVL_4;
}
