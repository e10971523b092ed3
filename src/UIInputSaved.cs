/*
 * Subclasses UIInput without adding or changing any behaviour of its own.
 */
using UnityEngine;

public class UIInputSaved : UIInput {
	
}
