/*
 * Holds rate-box options, with iOS review use off by default.
 */
using UnityEngine;

namespace PaperPlaneTools
{
	public class RateBoxSettings  
	{
		public RateBoxSettings()
		{
			UseIOSReview = false;
		}
		public bool UseIOSReview { get; set; }
	}
}
