/*
 * Declares a component type with no members of its own.
 */
using UnityEngine;

public class Supplement: MonoBehaviour
{
}
