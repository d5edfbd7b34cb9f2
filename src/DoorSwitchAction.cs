/*
 * Lists the three actions a door switch can apply: open, close and toggle.
 */
using UnityEngine;

public enum DoorSwitchAction {
  Open,
  Close,
  Toggle
}
