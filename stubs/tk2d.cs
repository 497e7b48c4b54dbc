// Stand-in for 2D Toolkit: its camera (a Behaviour beside a Camera), sprite colour and clickable UI item.
using System;
using UnityEngine;

public class tk2dCamera : Behaviour { }

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    // A click reaches the item only while its object is active and its collider, if any, is enabled.
    public bool SimulateClick()
    {
        Collider c = GetComponent<Collider>();
        if (!gameObject.activeInHierarchy || c != null && !c.enabled) return false;
        if (OnClick != null) OnClick();
        return true;
    }
}
