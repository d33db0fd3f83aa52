using UnityEngine;

/// <summary>
/// Base of everything that hurts the player.
/// </summary>
public class Enemy : Item {

	public virtual void Attack(){
		
	}
	
	public virtual void OnPlayerHit(GameObject player){
		
	}
	
	public void Die(){
		blown = true;
	}
}
