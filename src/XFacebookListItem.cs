/*
 * Holds a list row's name and score labels and a description string.
 */
using UnityEngine;

public class XFacebookListItem : MonoBehaviour 
{
    public SpriteText Name;
    public string Desc;
    public SpriteText Score;
}
