using UnityEngine;

/// <summary>
/// Component with no members; only the type names the broken rock that replaces a blown RockObstacle.
/// </summary>
public class FragmentedRock : MonoBehaviour {

}
