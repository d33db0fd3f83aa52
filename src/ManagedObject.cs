using UnityEngine;

/// <summary>
/// Base of the objects that an ObjectManager pools.
/// </summary>
public class ManagedObject : MonoBehaviour {

}
