/*
 * Chooses whether to play now, play exclusively now, or only create without playing.
 */
using UnityEngine;

public enum OnomatoPlayType {
  PlayNow,
  PlayNowExclusive,
  CreateButDontPlay
}
