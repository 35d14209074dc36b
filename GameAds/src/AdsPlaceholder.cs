/*
 * Empty public class whose only member is a parameterless constructor.
 */
namespace GameAds
{	public class AdsPlaceholder
	{
		public AdsPlaceholder()
		{
		}
	}
}
