/*
 * Unity component; static Main logs a greeting, instance Main does nothing.
 */
using UnityEngine;

[System.Serializable]
public class HelloWorld : MonoBehaviour {
    public static void Main(string[] args) => UnityEngine.MonoBehaviour.print("Hello World!");
    public virtual void Main() {
    }
}
