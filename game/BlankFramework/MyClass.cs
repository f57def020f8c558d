/*
 * Declares an empty plain class, not a component, with no members.
 */
using UnityEngine;
using BlankFramework;

namespace BlankFramework {
public class MyClass {

}
}
