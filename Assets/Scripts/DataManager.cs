/*
 * Keeps one shared Game in savedGames and writes it to, or reads it from, savedGames.gd under
 * Application.persistentDataPath with BinaryFormatter.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DataManager : MonoBehaviour {

	public static Game savedGames = new Game();
		
	public static void Save(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath + "/savedGames.gd"); //you can call it anything you want
		bf.Serialize(file, savedGames);
		file.Close();
	}

	public static void Load(){
		// With no file present, savedGames keeps its current contents.
		if(File.Exists(Application.persistentDataPath + "/savedGames.gd")){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
			savedGames = (Game)bf.Deserialize(file);
			file.Close();
		}
	}
}
