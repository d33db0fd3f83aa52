using UnityEngine;

/// <summary>
/// All behaviour comes from Item; this type only names the bomb variant.
/// </summary>
public class Bomb : Item {

}
