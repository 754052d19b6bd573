// Stands in for the GUI-control add-on: buttons that call a method of a script when clicked, a
// scroll list of items made from a prefab, a text field fed by the keyboard while it has the
// focus, the manager holding that focus and the GUI cameras, and panels shown and hidden in turn
// by a panel manager. A click is the engine's mouse press and release over the control's object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The state is also the index of the animation the control shows.
	public enum CONTROL_STATE { NORMAL, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;
	private int state;

	public int CurAnimIndex { get { return state; } }

	public void SetState(int s)
	{
		state = s;
	}

	protected void OnMouseUpAsButton()
	{
		if (controlIsEnabled)
			Clicked();
	}

	protected virtual void Clicked()
	{
		Call(scriptWithMethodToInvoke, methodToInvoke);
	}

	// Calls the script's method of that name (any access, no parameters), as the add-on does.
	internal static void Call(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(script, null);
				return;
			}
		}
	}
}

public class UIListItem : UIButton
{
	public object Data;
	public string Text;
	internal UIScrollList list;

	public int Index { get { return list == null ? -1 : list.items.IndexOf(this); } }

	protected override void Clicked()
	{
		if (list != null)
			list.ItemClicked(this);
		else
			base.Clicked();
	}
}

public class UIScrollList : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	internal readonly List<UIListItem> items = new List<UIListItem>();
	private UIListItem selected;

	public UIListItem SelectedItem { get { return selected; } }

	public UIListItem CreateItem(GameObject prefab, string text)
	{
		return CreateItem(prefab, items.Count, text);
	}

	// The prefab must carry a UIListItem; the copy goes under the list at that index.
	public UIListItem CreateItem(GameObject prefab, int index, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		UIListItem item = go.GetComponent<UIListItem>();
		item.list = this;
		item.Text = text;
		items.Insert(index, item);
		return item;
	}

	// Selects without calling the list's method; an index outside the list changes nothing.
	public void SetSelectedItem(int index)
	{
		if (index >= 0 && index < items.Count)
			Select(items[index]);
	}

	// Taken out of the list; kept but hidden when doNotDestroy, else destroyed.
	public void RemoveItem(UIListItem item, bool doNotDestroy)
	{
		items.Remove(item);
		item.list = null;
		if (selected == item)
			selected = null;
		if (doNotDestroy)
			item.gameObject.SetActiveRecursively(false);
		else
			Destroy(item.gameObject);
	}

	internal void ItemClicked(UIListItem item)
	{
		Select(item);
		UIButton.Call(scriptWithMethodToInvoke, methodToInvoke);
	}

	private void Select(UIListItem item)
	{
		selected = item;
		foreach (UIListItem i in items)
			i.SetState((int)(i == item ? UIButton.CONTROL_STATE.ACTIVE : UIButton.CONTROL_STATE.NORMAL));
	}
}

public class UITextField : MonoBehaviour
{
	public string Text = "";

	protected void OnMouseDown()
	{
		if (UIManager.instance != null)
			UIManager.instance.FocusObject = this;
	}

	// Typed characters go in while the field has the focus; backspace removes the last one, and
	// the field is one line, so Return and newline put nothing in.
	protected void Update()
	{
		UIManager m = UIManager.instance;
		if (m == null || m.FocusObject != this)
			return;
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				if (Text.Length > 0)
					Text = Text.Substring(0, Text.Length - 1);
			}
			else if (c != '\n' && c != '\r')
				Text += c;
		}
	}
}

public class UIManager : MonoBehaviour
{
	private static UIManager current;
	public Camera[] uiCameras = new Camera[0];
	public MonoBehaviour FocusObject;

	// The one manager of the scene, found on first use.
	public static UIManager instance
	{
		get
		{
			if (current == null)
				current = (UIManager)FindObjectOfType(typeof(UIManager));
			return current;
		}
	}
}

// A panel shows while its object is active.
public class UIPanel : MonoBehaviour
{
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		gameObject.SetActiveRecursively(mode == UIPanelManager.SHOW_MODE.BringInForward);
	}
}

// Manages the panels below it: one shows at a time, and MoveBack returns to the one shown before.
public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, DismissBack }
	public enum MENU_DIRECTION { Backwards }

	private UIPanel current;
	private readonly List<UIPanel> history = new List<UIPanel>();

	public void BringIn(int index)
	{
		Show(GetComponentsInChildren<UIPanel>(true)[index]);
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
			if (p.name == panelName)
			{
				Show(p);
				return;
			}
	}

	public void MoveBack()
	{
		if (history.Count == 0)
			return;
		UIPanel p = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		current = null;
		Show(p);
	}

	public void Dismiss()
	{
		HideAllBut(null);
		current = null;
		history.Clear();
	}

	public void Dismiss(MENU_DIRECTION direction)
	{
		Dismiss();
	}

	private void Show(UIPanel p)
	{
		if (current != null && current != p)
			history.Add(current);
		current = p;
		HideAllBut(p);
		p.StartTransition(SHOW_MODE.BringInForward);
	}

	private void HideAllBut(UIPanel keep)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
			if (p != keep && p.gameObject.active)
				p.StartTransition(SHOW_MODE.DismissBack);
	}
}
