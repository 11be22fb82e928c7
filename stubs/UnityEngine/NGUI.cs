// Stand-in for the NGUI plug-in: the widgets, buttons, lists and event camera that layouts carry (not NGUI's code).
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>Calls onClick when a tap reaches its object while it is enabled.</summary>
public class UIButton : MonoBehaviour
{
    public Action onClick;

    protected virtual void OnClick()
    {
        if (this.enabled && this.onClick != null)
        {
            this.onClick();
        }
    }
}

/// <summary>
/// A check box: a tap flips its value; onChange follows every change. Toggles of one group
/// (not 0) under the same parent are radio buttons: turning one on turns the others off, and a
/// tap does not turn the one that is on off.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public bool value;

    public int group;

    public Action onChange;

    public void Set(bool state)
    {
        if (this.value != state)
        {
            this.value = state;
            if (state && this.group != 0)
            {
                Transform parent = this.transform.parent;
                for (int i = 0; i < parent.childCount; i++)
                {
                    UIToggle other = parent.GetChild(i).gameObject.GetComponent<UIToggle>();
                    if (other != null && other != this && other.group == this.group)
                    {
                        other.Set(false);
                    }
                }
            }
            if (this.onChange != null)
            {
                this.onChange();
            }
        }
    }

    protected virtual void OnClick()
    {
        if (this.enabled && !(this.value && this.group != 0))
        {
            this.Set(!this.value);
        }
    }
}

/// <summary>A text field: value is the text typed in it.</summary>
public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

/// <summary>Lays its active children out in a row, one cell apart, in their sibling order.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(cell++ * this.cellWidth, 0f, 0f);
            }
        }
    }
}

/// <summary>Moves its content under a finger; onDragFinished is called when the finger lets go.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    public Vector3 currentMomentum;

    public void MoveRelative(Vector3 relative)
    {
        this.transform.localPosition = this.transform.localPosition + relative;
    }

    /// <summary>A touch that drags the content by delta and lets go.</summary>
    public void Drag(Vector3 delta)
    {
        this.MoveRelative(delta);
        this.currentMomentum = delta;
        if (this.onDragFinished != null)
        {
            this.onDragFinished();
        }
    }
}

/// <summary>When a drag of the scroll view above it ends, stops on the child nearest the view's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    private UIScrollView scrollView;

    public GameObject centeredObject { get; private set; }

    private void Awake()
    {
        for (Transform t = this.transform.parent; t != null && this.scrollView == null; t = t.parent)
        {
            this.scrollView = t.gameObject.GetComponent<UIScrollView>();
        }
        this.scrollView.onDragFinished += new UIScrollView.OnDragFinished(this.Recenter);
    }

    private void Recenter()
    {
        Transform view = this.scrollView.transform.parent;
        Vector3 centre = view == null ? Vector3.zero : view.position;
        float nearest = float.MaxValue;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            Vector3 offset = centre - child.position;
            float distance = offset.x * offset.x + offset.y * offset.y;
            if (child.gameObject.activeSelf && distance < nearest)
            {
                nearest = distance;
                this.centeredObject = child.gameObject;
            }
        }
        if (this.centeredObject != null)
        {
            this.scrollView.MoveRelative(centre - this.centeredObject.transform.position);
            this.scrollView.currentMomentum = Vector3.zero;
        }
    }
}

/// <summary>The event camera: a tap reaches an object only below an enabled UICamera.</summary>
public class UICamera : MonoBehaviour
{
    /// <summary>Sends funcName (OnClick for a tap) to the object, if it is active and an enabled event camera is above it.</summary>
    public static void Notify(GameObject go, string funcName)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UICamera camera = t.gameObject.GetComponent<UICamera>();
            if (camera != null && camera.enabled)
            {
                go.SendMessage(funcName);
                return;
            }
        }
    }
}
