/*
 * Names transition effects, numbered from zero in declared order.
 */
namespace Valbetro.Model
{
	/// <summary>
	/// Summary description for Effect.
	/// </summary>
	public enum Effect
	{
		/// <summary>
		/// Zero, the default of any unset Effect value.
		/// </summary>
		NoEffect,
		WipeL2R,
		WipeR2L,
		WipeT2B,
		WipeB2T,
		WipeInHoriz,
		WipeOutHoriz,
		WipeOutVert,
		InterleaveHoriz,
		InterleaveVert,
		Dissolve,
		ToGrayScale,
		Fade,
		CrawlT2B,
		Implode,
		Explode,
		VBlind,
		HBlind
	}
}
