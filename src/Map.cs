/*
 * Maps a float linearly from one range onto another as an extension method.
 */
using UnityEngine;
public static class Map {
  public static float map(this float value, float from1, float to1, float from2,
                          float to2) {
    return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
  }
}
