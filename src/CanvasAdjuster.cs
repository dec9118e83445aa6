/*
 * Keeps this RectTransform 800 units tall, with width following the main camera's aspect, every
 * frame even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class CanvasAdjuster : MonoBehaviour
{
	const float HEIGHT = 800f;

	RectTransform rect;

	void Awake()
	{
		rect = GetComponent<RectTransform>();
	}

	void Update()
	{
		rect.sizeDelta = new Vector3(HEIGHT * Camera.main.aspect, HEIGHT);
	}
}
