/*
 * Declares an empty component marked to run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoLeveler : MonoBehaviour
{
}
