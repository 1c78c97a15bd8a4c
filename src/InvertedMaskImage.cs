/*
 * Declares an Image subclass that adds nothing, so it behaves exactly like Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertedMaskImage : Image {

}
