using UnityEngine;

/// <summary>
/// All behaviour comes from Enemy; this type only names the bird variant, tagged "bird" so sharks target it.
/// </summary>
public class Bird : Enemy {

}
