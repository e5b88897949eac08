// Stand-in for the Daikon Forge GUI kit: the df* controls, tweens, touch input and event arguments the scripts use.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// The kit's controls here keep size, position, colour and text as plain values and draw nothing.
/// Parent and child links come from the transform hierarchy, and events reach scripts by method
/// name through Signal. Tweens only count time, and touch input is read straight from Input.
/// </summary>
public class dfGUIManager : MonoBehaviour
{
	public Vector2 ScreenToGui(Vector2 position)
	{
		return new Vector2(position.x, Screen.height - position.y);
	}
}

// A control's children are the controls directly under its transform, so moving a transform moves the control too.
public class dfControl : MonoBehaviour
{
	protected bool isVisible = true;
	protected bool isEnabled = true;
	protected float opacity = 1f;
	protected float width;
	protected float height;
	protected Vector3 relativePosition;
	protected Color32 color = new Color32(255, 255, 255, 255);

	/// <summary>
	/// Setting this or any other property here raises no change event, unlike the kit's controls,
	/// which signal changes such as visibility or size to their listeners.
	/// </summary>
	public bool IsVisible
	{
		get { return isVisible; }
		set { isVisible = value; }
	}

	public bool IsEnabled
	{
		get { return isEnabled; }
		set { isEnabled = value; }
	}

	public float Opacity
	{
		get { return opacity; }
		set { opacity = Mathf.Clamp01(value); }
	}

	public float Width
	{
		get { return width; }
		set { width = Mathf.Max(0f, value); }
	}

	public float Height
	{
		get { return height; }
		set { height = Mathf.Max(0f, value); }
	}

	public Vector2 Size
	{
		get { return new Vector2(width, height); }
		set { Width = value.x; Height = value.y; }
	}

	// GUI pixels from the parent control's top-left corner, y down.
	public Vector3 RelativePosition
	{
		get { return relativePosition; }
		set { relativePosition = value; }
	}

	public Color32 Color
	{
		get { return color; }
		set { color = value; }
	}

	public dfControl Parent
	{
		get { return transform.parent != null ? transform.parent.GetComponent<dfControl>() : null; }
	}

	public IList<dfControl> Controls
	{
		get
		{
			List<dfControl> list = new List<dfControl>();
			for (int i = 0; i < transform.childCount; i++)
			{
				dfControl child = transform.GetChild(i).GetComponent<dfControl>();
				if (child != null)
					list.Add(child);
			}
			return list;
		}
	}

	public void AddControl(dfControl child)
	{
		if (child == null || child == this)
			return;
		child.transform.parent = transform;
	}

	public void RemoveControl(dfControl child)
	{
		if (child != null && child.transform.parent == transform)
			child.transform.parent = null;
	}

	public dfControl AddPrefab(GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		dfControl child = go.GetComponent<dfControl>();
		if (child == null)
		{
			UnityEngine.Object.Destroy(go);
			throw new InvalidCastException("The prefab " + prefab.name + " has no dfControl");
		}
		AddControl(child);
		return child;
	}

	// The last child is drawn on top.
	public void BringToFront()
	{
		transform.SetAsLastSibling();
	}

	public dfGUIManager GetManager()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			dfGUIManager manager = t.GetComponent<dfGUIManager>();
			if (manager != null)
				return manager;
		}
		return UnityEngine.Object.FindObjectOfType(typeof(dfGUIManager)) as dfGUIManager;
	}

	// The kit signals its events to the scripts on the control's object by method name, as (control, args...), (arg), (control) or ().
	protected void Signal(string method, params object[] args)
	{
		object[] full = new object[args.Length + 1];
		full[0] = this;
		Array.Copy(args, 0, full, 1, args.Length);
		object[][] forms = { full, args, new object[] { this }, new object[0] };
		foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
		{
			if (script == null || script == this)
				continue;
			MethodInfo m = FindMethod(script.GetType(), method);
			if (m == null)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			foreach (object[] form in forms)
			{
				if (Fits(ps, form))
				{
					try { m.Invoke(script, form); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
					break;
				}
			}
		}
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			MethodInfo m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m != null)
				return m;
		}
		return null;
	}

	static bool Fits(ParameterInfo[] ps, object[] values)
	{
		if (ps.Length != values.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
			if (values[i] != null && !ps[i].ParameterType.IsInstanceOfType(values[i]))
				return false;
		return true;
	}
}

public class dfPanel : dfControl
{
}

public class dfScrollPanel : dfControl
{
}

public class dfScrollbar : dfControl
{
}

public class dfButton : dfControl
{
}

public class dfCheckbox : dfControl
{
}

public class dfLabel : dfControl
{
	protected string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}

public class dfRichTextLabel : dfControl
{
	protected string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	// Nothing is laid out here, so there is no scroll offset to move.
	public void ScrollToBottom()
	{
	}
}

public class dfTextbox : dfControl
{
	protected string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}

public class dfSlider : dfControl
{
	protected float rawValue;

	/// <summary>
	/// There is no minimum, maximum or step size here, so any value is kept as given, unlike the
	/// kit's slider, which clamps and snaps it to its range.
	/// </summary>
	public float Value
	{
		get { return rawValue; }
		set
		{
			if (Mathf.Approximately(value, rawValue))
				return;
			rawValue = value;
			Signal("OnValueChanged", value);
		}
	}
}

public class dfProgressBar : dfControl
{
	protected float rawValue;
	protected Color32 progressColor = new Color32(255, 255, 255, 255);

	public float Value
	{
		get { return rawValue; }
		set { rawValue = value; }
	}

	public Color32 ProgressColor
	{
		get { return progressColor; }
		set { progressColor = value; }
	}
}

public class dfSprite : dfControl
{
}

public class dfSlicedSprite : dfSprite
{
}

public class dfTextureSprite : dfControl
{
	protected Texture texture;

	public Texture Texture
	{
		get { return texture; }
		set { texture = value; }
	}
}

public class dfCoverflow : MonoBehaviour
{
	public int selectedIndex;
}

public class dfTouchJoystick : MonoBehaviour
{
}

// Keeps its control over the attached object's point on screen, centred on it.
public class dfFollowObject : MonoBehaviour
{
	public GameObject attach;
	public Vector3 offset;
	public Camera mainCamera;

	void LateUpdate()
	{
		if (attach == null)
			return;
		Camera cam = mainCamera != null ? mainCamera : Camera.main;
		dfControl control = GetComponent<dfControl>();
		if (cam == null || control == null)
			return;
		Vector3 screen = cam.WorldToScreenPoint(attach.transform.position + offset);
		Vector2 point = new Vector2(screen.x, screen.y);
		dfGUIManager manager = control.GetManager();
		point = manager != null ? manager.ScreenToGui(point) : new Vector2(point.x, Screen.height - point.y);
		Vector2 size = control.Size;
		control.RelativePosition = new Vector3(point.x - size.x * 0.5f, point.y - size.y * 0.5f, 0f);
	}
}

// A tween runs for Length seconds of game time once played.
public abstract class dfTweenPlayableBase : MonoBehaviour
{
	public string TweenName = "";
	public float Length = 1f;

	protected float elapsed;
	protected bool isPlaying;

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	public virtual void Play()
	{
		elapsed = 0f;
		isPlaying = true;
	}

	public virtual void Stop()
	{
		isPlaying = false;
	}

	protected virtual void Update()
	{
		if (!isPlaying)
			return;
		elapsed += Time.deltaTime;
		if (elapsed >= Length)
			Stop();
	}
}

/// <summary>
/// This moves no property: unlike the kit's float tween, it has no target or start and end values
/// and only runs the base timer.
/// </summary>
public class dfTweenFloat : dfTweenPlayableBase
{
}

public class dfTouchInfo
{
	public readonly int fingerId;
	public readonly Vector2 position;
	public readonly Vector2 deltaPosition;
	public readonly TouchPhase phase;

	public dfTouchInfo(Touch touch)
	{
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		phase = touch.phase;
	}
}

public class dfMobileTouchInputSource
{
	public int TouchCount
	{
		get { return Input.touchCount; }
	}

	public dfTouchInfo GetTouch(int index)
	{
		return new dfTouchInfo(Input.GetTouch(index));
	}
}

public enum dfDragDropState
{
	None,
	Dragging,
	Dropped
}

public class dfControlEventArgs
{
	public dfControl Source { get; set; }
	public bool Used { get; private set; }

	public dfControlEventArgs(dfControl source)
	{
		Source = source;
	}

	public void Use()
	{
		Used = true;
	}
}

public class dfMouseEventArgs : dfControlEventArgs
{
	public Vector2 Position { get; set; }

	public dfMouseEventArgs(dfControl source, Vector2 position) : base(source)
	{
		Position = position;
	}
}

public class dfTouchEventArgs : dfMouseEventArgs
{
	public dfTouchInfo Touch { get; set; }

	public dfTouchEventArgs(dfControl source, dfTouchInfo touch) : base(source, touch.position)
	{
		Touch = touch;
	}
}

public class dfDragEventArgs : dfControlEventArgs
{
	public dfDragDropState State { get; set; }
	public object Data { get; set; }
	public dfControl Target { get; set; }
	public Vector2 Position { get; set; }

	public dfDragEventArgs(dfControl source, Vector2 position) : base(source)
	{
		Position = position;
	}
}

namespace DaikonForge.DynamicFont
{
	// The scripts import this namespace but use nothing from it.
	internal static class Placeholder
	{
	}
}
