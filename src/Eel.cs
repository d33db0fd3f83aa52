using UnityEngine;

/// <summary>
/// All behaviour comes from Enemy; this type only names the eel variant.
/// </summary>
public class Eel : Enemy {

}
