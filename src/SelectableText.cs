/*
 * Adds no members, so it behaves exactly like SelectableBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableText : SelectableBase {
}
