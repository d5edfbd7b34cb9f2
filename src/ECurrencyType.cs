/*
 * Lists the currency kinds: standard, premium, in-app and lottery, with Standard as default.
 */
using UnityEngine;

public enum ECurrencyType
{
  Standard,
  Premium,
  InApp,
  Lottery
}
