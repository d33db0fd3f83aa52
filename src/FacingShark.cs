using UnityEngine;

/// <summary>
/// All behaviour comes from Shark; this type only names the facing shark variant.
/// </summary>
public class FacingShark : Shark {

}
