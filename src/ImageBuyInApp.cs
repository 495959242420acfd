/*
 * Holds the label ScrollviewInApp copies into GameMenu for the centered pack.
 */
using UnityEngine;

public class ImageBuyInApp : MonoBehaviour {

    public string textBuyInApp;

}
