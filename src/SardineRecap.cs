using UnityEngine;

/// <summary>
/// Sardine line of the victory recap; Game only keeps its prefab.
/// </summary>
public class SardineRecap : MonoBehaviour
{
}
