/*
 * An edit-mode component whose Start and Update hooks do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class alienIns : MonoBehaviour {
    private void Start()
    {
    }

    private void Update()
    {

           
     }

}
