/*
 * Pans this object by dragging with the left mouse button across a ground plane. On button press,
 * the cursor ray is cast onto the plane built from _groundNormal and _groundPoint to record the
 * grab point. Each later frame, the new hit point is compared with that grab point and the object
 * is shifted by the difference, clamped to _limits. With a usable SmoothFollow3D on the same
 * object, the follow target is moved instead.
 */
using UnityEngine;

public class DragCam : MonoBehaviour
{
  public Vector3 _groundPoint;
  public Vector3 _groundNormal;
  public Bounds _limits;
  public SmoothFollow3D _follow;

  private Plane p_groundPlane;
  private bool p_dragging = false;
  private Vector2 p_mouseDown;
  private Vector3 p_mouseDownPos;
  private Vector3 p_dragVector;
  private Transform p_me;

  public void Start()
  {
    p_dragging = false;
    p_me = transform;
    p_groundPlane = new Plane(_groundNormal, _groundPoint);

    if (_follow != null)
    {
      // The follower is used only if it has a target and sits on this GameObject; otherwise it is
      // dropped and the object moves directly.
      if (_follow._target == null || _follow.gameObject != gameObject)
      {
        _follow = null;
      }
      else
      {
        _follow._target.position = p_me.position;
        _follow.enabled = true;
      }
    }
  }

  public void Update()
  {
    // Drag runs before the button check, so the frame that releases the button still applies one
    // last drag.
    if (p_dragging == true)
    {
      Drag();
    }

    if (Input.GetMouseButton(0) == true)
    {
      if(p_dragging == false && Input.GetMouseButtonDown(0) == true)
      {
        //check ground position
        Ray cameraDrag = Camera.main.ScreenPointToRay(Input.mousePosition);
        p_dragging = true;
        float d;
        p_groundPlane.Raycast(cameraDrag, out d);
        p_mouseDownPos = cameraDrag.GetPoint(d);
        p_mouseDown = Input.mousePosition;
      }
    }
    else
    {
      p_dragging = false;
    }
  }

  private void Drag()
  {
    //get mouse drag
    Vector2 mousePos = Input.mousePosition;
		Vector2 sqrMag = mousePos - p_mouseDown;
    // Compares against the press position rather than the last frame, so it skips only while the
    // cursor is still at the press point.
    if (sqrMag.sqrMagnitude < 0.001f)
    {
      return;
    }

    Ray cameraDrag = Camera.main.ScreenPointToRay(Input.mousePosition);
    float d;
    p_groundPlane.Raycast(cameraDrag, out d);
    Vector3 point = cameraDrag.GetPoint(d);
    // Example: grabbed at ground x = 5 and the cursor now hits x = 3, so the destination moves 2
    // units along +x.
    Vector3 difference = p_mouseDownPos - point;
    Vector3 destination = p_me.position + difference;

    //apply drag to position
    destination.x = Mathf.Clamp(destination.x, _limits.min.x, _limits.max.x);
    destination.y = Mathf.Clamp(destination.y, _limits.min.y, _limits.max.y);
    destination.z = Mathf.Clamp(destination.z, _limits.min.z, _limits.max.z);

    if (_follow != null)
    {
      _follow._target.position = destination;
    }
    else
    {
      p_me.position = destination;
    }
  }
}
