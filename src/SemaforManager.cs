/*
 * A component that adds nothing to MonoBehaviour: no fields and no methods.
 */
using UnityEngine;

public class SemaforManager : MonoBehaviour {

}
