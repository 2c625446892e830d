/*
 * A component with an explicit empty constructor and no behaviour.
 */
using UnityEngine;

public class saveManager : MonoBehaviour {

    public saveManager()
    {

    }
	
}
