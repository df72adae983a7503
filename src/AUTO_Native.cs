/*
 * Declares Android-facing enums for activity result codes, dialog outcomes, in-app purchase types
 * and camera image formats.
 */
using UnityEngine;

public enum AdroidActivityResultCodes{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}

public enum AndroidDialogResult{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public enum AN_InAppType{
	Consumable 		= 0,
	NonConsumable 	= 1,
	Subscription 	= 2
}

public enum AndroidCameraImageFormat {
	JPG,
	PNG
}
