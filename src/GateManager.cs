/*
 * Declares an empty GateManager class with no members or behaviour.
 */
using UnityEngine;

public class GateManager {

}
