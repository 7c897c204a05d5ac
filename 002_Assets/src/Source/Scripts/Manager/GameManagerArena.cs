/*
 * Holds an inspector reference to a Character and has an empty Start.
 */
using UnityEngine;

public class GameManagerArena : MonoBehaviour {
	
    public Character humanWizard;
	
	public void Start(){
		
	}

}
