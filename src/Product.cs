/*
 * Holds a display name and description that ButtonEvents shows as product text.
 */
using UnityEngine;
public class Product : MonoBehaviour
{
    public string name;
    public string description;
}
