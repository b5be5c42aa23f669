/*
 * Carries what NotEnoughWarn.ShowSelf needs: the mode, the amount and icon to show, and which
 * conversion item to buy.
 */
using UnityEngine;

public class NotEnoughtInfo
{
		public WarnType WarnType { get; set; }

		public int CurrValue{ get; set; }
		public Texture TokenIcon{ get; set; }
		public int ArrayId{ get; set; }
		public ConversionItemType ConversionType { get; set; }
}
