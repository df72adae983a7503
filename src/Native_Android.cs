/*
 * Declares enums for Android features: camera capture size, calendar months, plus-button size and
 * annotation, and licence check results.
 */
using UnityEngine;

public enum AN_CameraCaptureType
{
	Thumbnail	 = 0,
	FullSizePhoto= 1,
}

public enum AndroidMonth{
	/// <summary>
	/// Months are zero-based, from JANUARY = 0 to DECEMBER = 11, so add one to get a 1-to-12 month
	/// number.
	/// </summary>
	JANUARY 	= 0,
	FEBRUARY 	= 1,
	MARCH 		= 2,
	APRIL 		= 3,
	MAY 		= 4,
	JUNE 		= 5,
	JULY 		= 6,
	AUGUST 		= 7,
	SEPTEMBER 	= 8,
	OCTOBER 	= 9,
	NOVEMBER 	= 10,
	DECEMBER 	= 11,
}

public enum AN_PlusBtnSize{
	SIZE_SMALL 	= 0,
	SIZE_MEDIUM 	= 1,
	SIZE_TALL 	= 2,
	SIZE_STANDARD 	= 3,
}

public enum AN_PlusBtnAnnotation{
	ANNOTATION_NONE 	= 0,
	ANNOTATION_BUBBLE 	= 1,
	ANNOTATION_INLINE 	= 2,
}

public enum AN_LicenseRequestResult
{
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}
