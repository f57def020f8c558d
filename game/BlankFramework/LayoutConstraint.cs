/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace BlankFramework {
public class LayoutConstraint : MonoBehaviour {

}
}
