/*
 * Base component holding the icon, name and description that the item subclasses share.
 */
using UnityEngine;

public class Items : MonoBehaviour
{

    public Material icon;
    public string itemName;
    public string itemDescription;


    void Start()
    {
        
    }


    void Update()
    {
        
    }
}
