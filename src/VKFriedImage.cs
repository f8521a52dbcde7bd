using UnityEngine;

/// <summary>
/// Объект содержит ID юзера, а так же загруженное фото.
/// </summary>
public class VKFriedImage
{
	/// <summary>
	/// Pairs a VK user id with that user's loaded photo texture.
	/// </summary>
	public long VKUserId; // ID user
	public Texture2D Img; // Загруженное фото
}
