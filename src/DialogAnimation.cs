/*
 * Shows dialogs and sets their start scale through ScaleAnimationPopup, either flat for an
 * animated opening or full and opaque at once. Hides them through the popup or by deactivating
 * them.
 */
using UnityEngine;

/// <summary>
/// Opens and closes dialogs through their ScaleAnimationPopup, and remembers the last one opened.
/// </summary>
public static class DialogAnimation {

	public static GameObject lastDialogOpened;

	public static void EnableWithAnimation(this GameObject dialog, bool animate = true, float scale = 1) {
		dialog.SetActive(true);
		ScaleAnimationPopup popup = dialog.GetComponent<ScaleAnimationPopup>();
		if(popup) {
			popup.ReAppear();
			// scale is a factor of normalScale, so 2 with a normalScale of 0.5 gives 1.
			scale *= popup.normalScale;
			if(animate) {
				dialog.transform.localScale = new Vector3(scale, 0f, 1f);
			} else {
				dialog.transform.localScale = new Vector3(scale, scale, 1f);
				CanvasGroup canvasGroup = dialog.GetComponent<CanvasGroup>();
				if(canvasGroup) {
					canvasGroup.alpha = 1f;
				}
			}
		}
		lastDialogOpened = dialog;
	}

	public static void DisableWithAnimation(this GameObject dialog) {
		ScaleAnimationPopup popup = dialog.GetComponent<ScaleAnimationPopup>();
		if(popup && dialog.activeInHierarchy) {
			popup.Disappear();
		} else {
			dialog.SetActive(false);
		}
		// Closing a different dialog leaves the remembered one in place.
		if(lastDialogOpened == dialog) {
			lastDialogOpened = null;
		}
	}
}
