using UnityEngine;

/// <summary>
/// All behaviour comes from Eel; this type only names the frontal eel variant.
/// </summary>
public class FrontalEel : Eel {

}
