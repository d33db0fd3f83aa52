using UnityEngine;

/// <summary>
/// All behaviour comes from Item; this type only names the trunk variant.
/// </summary>
public class Trunk : Item {

}
