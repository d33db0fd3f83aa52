using UnityEngine;

/// <summary>
/// All behaviour comes from Enemy; this type only names the bomb fish, which Player pushes away and which hurts it out of the water.
/// </summary>
public class ExplosiveFish : Enemy {

}
