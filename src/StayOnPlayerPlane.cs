/*
 * Moves this object to the z of each new current PlayerPlane, keeping x and y, whenever
 * _onPlayerPlaneChanged fires. A null plane leaves it where it is. Update is not used, so Start
 * disables the component.
 */
using UnityEngine;

public class StayOnPlayerPlane : MonoBehaviour
{
    private Transform p_me = null;
    
    /////////////////////////////////////////////////
    // init
    public void Awake()
    {
        p_me = transform;
        PlayerPlane._onPlayerPlaneChanged += PlayerPlaneChanged;
    }
    
    /////////////////////////////////////////////////
    // destroy
    public void OnDestroy()
    {
        PlayerPlane._onPlayerPlaneChanged -= PlayerPlaneChanged;
    }
    
    public void Start()
    {
        enabled = false;
    }

    /////////////////////////////////////////////////
    // events    
    private void PlayerPlaneChanged(PlayerPlane i_plane)
    {
        if (i_plane != null)
        {
            Vector3 newPos = p_me.position;
            newPos.z = i_plane._z;
            p_me.position = newPos;
        }
    }
}
