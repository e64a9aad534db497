/*
 * Decides whether a world point gets screen GUI: it must lie within drawDistance of the camera,
 * compared squared to avoid a square root, and in front of the near clip plane. The second
 * overload applies a transform-local offset and forwards to the first.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static bool CanDrawGui(this Camera camera, Vector3 guiWorldPosition, float drawDistance, out Vector3 screenPosition)
	{
		if (camera != null && (camera.transform.position - guiWorldPosition).sqrMagnitude < drawDistance * drawDistance)
		{
			screenPosition = camera.WorldToScreenPoint(guiWorldPosition);
			return screenPosition.z > camera.nearClipPlane;
		}
		else
		{
			screenPosition = default;
			return false;
		}
	}

	public static bool CanDrawGui(this Camera camera, Transform guiTransform, Vector3 guiOffset, float drawDistance, out Vector3 screenPosition)
	{
		return camera.CanDrawGui(guiTransform.TransformPoint(guiOffset), drawDistance, out screenPosition);
	}
}
