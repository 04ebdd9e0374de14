/*
 * Empty class with no fields or methods.
 */
using UnityEngine;

public class ButtleHandle {

}
