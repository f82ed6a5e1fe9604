// Part of the NGUI replacement: UICamera and the components that answer touches (OnClick / OnPress sent to their GameObject).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	static List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public bool allowMultiTouch = true;

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	void Awake()
	{
		list.Add(this);
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	// The touch being handled: the finger the player holds down (`touch X Y`).
	void Update()
	{
		if (Input.touchCount > 0) currentTouch = new MouseOrTouch { pos = Input.GetTouch(0).position };
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	// null: this object. (Hidden, so that the scene file leaves it null unless it names one.)
	[HideInInspector] public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	public void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;

		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease, OnSwipeUp, OnSwipeDown }

	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSwipeUp = new List<EventDelegate>();
	public List<EventDelegate> onSwipeDown = new List<EventDelegate>();

	List<EventDelegate> GetList(Trigger trigger)
	{
		switch (trigger)
		{
			case Trigger.OnPress: return onPress;
			case Trigger.OnRelease: return onRelease;
			case Trigger.OnSwipeUp: return onSwipeUp;
			case Trigger.OnSwipeDown: return onSwipeDown;
			default: return onClick;
		}
	}

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	void OnClick() { Fire(onClick); }

	void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }

	// Empties every list.
	public void Reset()
	{
		onClick.Clear();
		onPress.Clear();
		onRelease.Clear();
		onSwipeUp.Clear();
		onSwipeDown.Clear();
	}

	// Adds one delegate to the trigger's list; 'reset' empties the lists first.
	public void SetEventTrigger(Trigger trigger, EventDelegate del, bool reset)
	{
		if (reset) Reset();
		EventDelegate.Add(GetList(trigger), del);
	}

	public void SetEventTrigger(Dictionary<Trigger, List<EventDelegate>> delegates, bool reset)
	{
		if (reset) Reset();
		foreach (KeyValuePair<Trigger, List<EventDelegate>> pair in delegates)
			foreach (EventDelegate del in pair.Value)
				EventDelegate.Add(GetList(pair.Key), del);
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group = 0;
	public bool optionCanBeNone = false;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;

		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.mStarted) t.Set(false);
		}
		mIsActive = state;

		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	bool mSelected;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			Fire(onChange);
		}
	}

	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public bool isSelected
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	public void Submit()
	{
		Fire(onSubmit);
	}

	void Fire(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}
