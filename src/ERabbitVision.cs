/*
 * Lists eight vision settings whose names pair a value from 2 to 5 with 60 or 90.
 */
using UnityEngine;

public enum ERabbitVision
{
  Vision2_60,
  Vision2_90,
  Vision3_60,
  Vision3_90,
  Vision4_60,
  Vision4_90,
  Vision5_60,
  Vision5_90,
}
