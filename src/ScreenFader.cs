/*
 * An empty component, which Scenes still adds and hands to Control.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {

}
