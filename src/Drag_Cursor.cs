using UnityEngine;

/// <summary>
/// One shared drag cursor: the static label is set by whichever instance last ran Start, and the
/// static methods need that to have happened first.
/// </summary>
public class Drag_Cursor : MonoBehaviour
{
	private static dfLabel _label;

	public Drag_Cursor() {}
	public void Start()
	{
		_label = GetComponent<dfLabel>();
		_label.IsVisible = false;
	}

	public void Update()
	{
		if (_label.IsVisible)
		{
			SetPosition(Input.mousePosition);
		}
	}

	public static void Show(Drag_PlayerLabel item, Vector2 Position)
	{
		SetPosition(Position);
		_label.IsVisible = true;
		_label.BringToFront(); // Ensure that the cursor gets drawn on top of any other active controls
		_label.Text = item.lblPlayerName;
	}

	public static void Hide()
	{
		_label.IsVisible = false;
	}

	/// <summary>
	/// Takes screen coordinates, such as Input.mousePosition, and centres the label on that point.
	/// </summary>
	public static void SetPosition(Vector2 position)
	{
		// This will convert from screen coordinates to the GUI coordinate system.
		position = _label.GetManager().ScreenToGui(position);

		// Offset by half the size of the cursor label, so that the cursor image
		// appears precisely at the position of the mouse cursor.
		_label.RelativePosition = position - (_label.Size * 0.5f);
	}
}
