/*
 * Holds a package's colour and size. The colour sets its material, and the size sets its scale,
 * mass and scoring value through lookup tables keyed by size.
 */
using UnityEngine;
using System.Collections.Generic;

public class Package : MonoBehaviour {

  public Dictionary<BoxSizes, Vector3> BoxDimensions = new Dictionary<Package.BoxSizes, Vector3>() {
    { BoxSizes.small, new Vector3(0.2f, 0.2f, 0.2f) },
    { BoxSizes.tall, new Vector3(0.2f, 0.2f, 0.7f) },
    { BoxSizes.large, new Vector3(0.5f, 0.5f, 0.5f) },
  };

  public Dictionary<BoxSizes, float> BoxWeights = new Dictionary<Package.BoxSizes, float>() {
    { BoxSizes.small, 1f },
    { BoxSizes.tall, 2f },
    { BoxSizes.large, 15f },
  };

  public Dictionary<BoxSizes, int> BoxValues = new Dictionary<Package.BoxSizes, int>() {
    { BoxSizes.small, 1 },
    { BoxSizes.tall, 2 },
    { BoxSizes.large, 10 },
  };

  public enum BoxColors {
    Red,
    Blue,
    Yellow
  }

  public enum BoxSizes {
    small,
    large,
    tall
  }

  /// <summary>
  /// These default to Red and small, the first enum values, until a setter changes them.
  /// </summary>
  BoxColors boxColor;
  BoxSizes boxSize;
  Material material;

  public BoxColors BoxColor {
      get { return boxColor; }
  }

  void Awake() {
    material = GetComponent<Renderer>().material;
    // The material must be cached first, because SetBoxColor writes to it.
    SetBoxColor(boxColor);
  }

  public void SetBoxColor(BoxColors color) {
    boxColor = color;
    switch (color) {
      case BoxColors.Blue:
          material.color = Color.blue;
          break;
      case BoxColors.Red:
          material.color = Color.red;
          break;
      case BoxColors.Yellow:
          material.color = Color.yellow;
          break;
      default:
          material.color = Color.white;
          break;
    }
  }

  public void SetBoxSize(BoxSizes size) {
    transform.localScale = BoxDimensions[size];
    boxSize = size;
  }

  /// <summary>
  /// Weight is set apart from size, so callers must pass the same size to both.
  /// </summary>
  public void SetBoxWeight(BoxSizes size) {
    GetComponent<Rigidbody>().mass = BoxWeights[size];
  }

  /// <summary>
  /// The value follows the last size set. For example, large gives 10.
  /// </summary>
  public int GetBoxValue() {
    return BoxValues[boxSize];
  }
	
}
