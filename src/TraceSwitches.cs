/*
 * Holds one TraceSwitch, named CartDist, which gates the error traces written by Editor and
 * MessageHelper.
 */
namespace BelneVel.CheckingPosCorrection
{
	using System.Diagnostics;


	internal sealed class TraceSwitches
	{
		public TraceSwitches()
		{
		}
		public static TraceSwitch CartDistTrace=new TraceSwitch("CartDist","PlugIn Cartesian Distance");
	}
}
