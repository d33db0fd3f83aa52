using UnityEngine;

/// <summary>
/// All behaviour comes from Enemy; this type only names the trunk octopus variant.
/// </summary>
public class TrunkOctopus : Enemy {

}
