/*
 * Lists the four kinds of shop item, with SimpleLock as the default value.
 */
using UnityEngine;

public enum EShopItemType
{
  SimpleLock,
  DeathCoins,
  InGame,
  Keys
}
