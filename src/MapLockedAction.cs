/*
 * Callbacks for code that reacts when a TiledMap is locked or activated.
 */
using UnityEngine;

public interface MapLockedAction
{
  void MapLocked(TiledMap i_map);
  void MapActivated(TiledMap i_map);
}
