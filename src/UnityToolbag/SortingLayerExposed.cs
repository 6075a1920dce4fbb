using UnityEngine;

namespace UnityToolbag {

  /// <summary>
  /// Exposes Unity's sorting layer attributes in a GUI.
  /// </summary>
  public class SortingLayerExposed : MonoBehaviour { }

}
