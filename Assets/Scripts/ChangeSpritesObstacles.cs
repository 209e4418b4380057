using UnityEngine;
using System.Collections;

public class ChangeSpritesObstacles : MonoBehaviour {
	private int currentAnimation;
	/// <summary>
	/// Grouped three per level: indices 0–2 for level 1, 3–5 level 2, 6–8 level 3, 9–11 level 4.
	/// GetEnemyAnimator depends on this order.
	/// </summary>
	private string[] AnimationsType ={"fire_3","ghost_6","orc_1","skel","orcB_2","knight","eye_2","zombie_2","bat","wolf","cyclop","fireB"};
	private void Start () {
		ArrayList oldObj = new ArrayList();
		foreach (Transform child in transform){
			if(!child.name.Equals("Checkpoints") )
				oldObj.Add(child.gameObject); //---Load obstacles
		}
		foreach (GameObject o in oldObj) 
		{
			currentAnimation = GetEnemyAnimator();
			if(o.GetComponent<Animator>()!=null) //---Check if obj has animation
			ChangeAnimator(o,currentAnimation);
			else{//---else get animation from image obj
			currentAnimation = GetEnemyAnimator();
			// All children of this obstacle share one animation index.
			foreach (Transform child in o.transform){
				ChangeAnimator(child.gameObject,currentAnimation);
			}
			}
		}
	}
	private void ChangeAnimator(GameObject go, int animation ){
		if(go.GetComponent<Animator>()!=null) //---Check if image send has animation
		go.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load("Animations/" + AnimationsType[animation]) as RuntimeAnimatorController;
		else{//---else get animation from children image obj
			foreach (Transform child in go.transform){
				if(child.childCount< 6)//---Means is tiny
				currentAnimation = GetEnemyAnimator();
				ChangeAnimator(child.gameObject,animation);
			}
		}
	}
	/// <summary>
	/// Integer Random.Range excludes its maximum, so level 2 yields 3, 4 or 5. Any other level
	/// returns 0.
	/// </summary>
	private int GetEnemyAnimator(){
		int ran = 0;
		switch (ManagerButtons.numLevel) {
		case 1: //---First level
			ran=Random.Range(0,3);//---Frame alot
			break;
		case 2:
			ran=Random.Range(3,6);
			break;
		case 3:
			ran=Random.Range(6,9);
			break;
		case 4://---Last
			ran=Random.Range(9, 12);//---No frame
			break;			
		}
		return ran;
	}
}
