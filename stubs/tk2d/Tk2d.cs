// Plain stand-in for the tk2d 2D toolkit (sprites, text meshes, its camera and UI items): only the
// members the game calls. Nothing is drawn; a text mesh prints its text when a commit changes it,
// so what a player would read shows on the console, and the host can click a UI item.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public string spriteName;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	string committed = "";

	public void Commit() {
		if (text == committed) return;
		committed = text;
		// The nearest two parents say whose text it is.
		string path = name;
		Transform t = transform.parent;
		for (int i = 0; i < 2 && t != null; i++, t = t.parent) path = t.name + "/" + path;
		Debug.Log("[text] " + path + ": " + text);
	}
}

public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera Instance {
		get {
			Camera main = Camera.main;
			return main != null ? main.GetComponent<tk2dCamera>() : null;
		}
	}

	/// <summary>The world rectangle on screen: x from -w/2 to w/2, y from 0 to h.</summary>
	public Rect ScreenExtents { get { return GetComponent<Camera>().view; } }

	public Rect NativeScreenExtents { get { return ScreenExtents; } }
}

public class tk2dUIItem : MonoBehaviour {
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;

	/// <summary>Host side: a press and release on this item.</summary>
	public void Click() {
		if (OnDown != null) OnDown();
		if (OnUp != null) OnUp();
		if (OnClick != null) OnClick();
	}
}

public class tk2dUILayout : MonoBehaviour { }

public class tk2dUILayoutItem {
	public tk2dUILayout layout;

	public static tk2dUILayoutItem FixedSizeLayoutItem() { return new tk2dUILayoutItem(); }
}

/// <summary>Stacks its layouts top to bottom, one unit apart per item height.</summary>
public class tk2dUILayoutContainer : tk2dUILayout {
	public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();
	public float itemHeight = 2;

	public void AddLayout(tk2dUILayout layout, tk2dUILayoutItem item) {
		item.layout = layout;
		layout.transform.parent = transform;
		layoutItems.Add(item);
		Refresh();
	}

	public void Refresh() {
		for (int i = 0; i < layoutItems.Count; i++) {
			if (layoutItems[i].layout != null) layoutItems[i].layout.transform.localPosition = new Vector3(0, -i * itemHeight, 0);
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public tk2dUILayoutContainer ContentLayoutContainer;
	public GameObject contentContainer;
	public float ContentLength;
	public bool allowSwipeScrolling = true;
	public bool isSwipeScrollingInProgress;
	public bool isBackgroundButtonDown;
	float scroll;

	/// <summary>Scroll position from 0 to 1; moves the content left by Value * ContentLength.</summary>
	public float Value {
		get { return scroll; }
		set {
			scroll = Mathf.Clamp01(value);
			Vector3 p = contentContainer.transform.localPosition;
			contentContainer.transform.localPosition = new Vector3(-scroll * ContentLength, p.y, p.z);
		}
	}
}
