/*
 * Declares an enemy type that adds no members beyond Enemy.
 */
using UnityEngine;

public class Octopus : Enemy {

}
