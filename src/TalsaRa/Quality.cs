/*
 * The quality levels QualityManager chooses from, and the devices it knows how to rank.
 */
namespace TalsaRa
{
	public enum Quality
	{
		LOW,
		MEDIUM,
		HIGH,
	}

	public enum QualityMaxDeviceType
	{
		IPHONE_5,
	}
}
