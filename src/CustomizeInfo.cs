/*
 * Groups a sprite, image, button and selection marker; Index is the object's position among its
 * siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeInfo : MonoBehaviour
{
    public Sprite Sprite;
    public Image Image;
    public Button Button;
    public GameObject SelectObject;
    
    public int Index => transform.GetSiblingIndex();
}
