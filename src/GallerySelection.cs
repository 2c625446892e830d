using UnityEngine;

/// <summary>
/// The gallery screen; its ButtonGallery children do the work.
/// </summary>
public class GallerySelection : MonoBehaviour
{
}
