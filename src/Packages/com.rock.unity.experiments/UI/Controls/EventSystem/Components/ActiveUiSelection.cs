/*
 * Each frame passes the active element to UiSelectionHelper and stores its result.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActiveUiSelection : MonoBehaviour
{
	[Tooltip("Current active element, can be assigned in inspector to set default active element")]
	public GameObject ActiveElement;

	private void Update()
	{
		ActiveElement = UiSelectionHelper.UpdateActiveElement(transform, ActiveElement);
	}
}
