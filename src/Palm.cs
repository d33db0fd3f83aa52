/*
 * Declares an item type that adds no members beyond Item.
 */
using UnityEngine;

public class Palm : Item {
	
}
