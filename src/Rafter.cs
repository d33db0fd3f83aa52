/*
 * Delimiter subtype that adds no members of its own.
 */
using UnityEngine;

public class Rafter : Delimiter {

}
