/*
 * Declares a Delimiter subtype that adds no members of its own.
 */
using UnityEngine;

public class Pillar : Delimiter {
	
}
