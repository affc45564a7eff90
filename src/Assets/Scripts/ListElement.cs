/*
 * Holds the item text shown by one row of a list.
 */
using UnityEngine;

public class ListElement : MonoBehaviour
{
    public string text;
}
