using UnityEngine;

/// <summary>
/// The moe photo card.
/// </summary>
public class MoePhotoCardView : MonoBehaviour
{
}
