/*
 * Adds nothing to SSOrientation: it registers with the manager and keeps the empty
 * UpdateOrientation.
 */
using UnityEngine;

public class SSOrientationSysFont : SSOrientation {
}
