/*
 * Serializable pair of position and scale vectors, held as auto-properties.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionScale {
  
  public Vector3 Position {get;set;}
  public Vector3 Scale {get;set;}
  
}
