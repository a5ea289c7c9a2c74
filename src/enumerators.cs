/*
 * Tile colours and kinds that the board generator assigns from cell codes.
 */
using UnityEngine;

public enum Colors {blue, orange, grey};
public enum Types {normal, teleport, doubleUse};
