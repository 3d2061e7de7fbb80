/*
 * Raises the decor renderer's sorting order above a Player or Guard that enters this trigger, and
 * restores the order saved at start when a Player leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecorController : MonoBehaviour {

	public Renderer decor;
	
    private static Dictionary<string, int> order_map;
    
    private int _defaultOrder;
    
    void Start () {
        _defaultOrder = decor.sortingOrder;
    }
    
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == null) {
            return;
        }
        switch (other.tag) {
            case "Player":
			case "Guard":
                // The new order is the default order plus the entering order plus one; for example
                // 2 and 5 give 8.
                decor.sortingOrder = _defaultOrder
					+ other.GetComponent<Renderer>().sortingOrder + 1;
                break;
        }
    }
    
    void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            decor.sortingOrder = _defaultOrder;
        }
    }
    
}
