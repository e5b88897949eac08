/*
 * Empty component with only a public parameterless constructor.
 */
using UnityEngine;

public class ConfirmDialogShop : MonoBehaviour {
	public ConfirmDialogShop(){}
}
