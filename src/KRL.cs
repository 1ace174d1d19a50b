/*
 * Holds the shared KRL variable accessor that Common uses; assign it before use.
 */
namespace BelneVel.CheckingPosCorrection
{
	class KRL 
	{
		public KRL()
		{
		}
		internal static BelneVel.KRCModel.Robot.Variables.IKRLVariables Variables;

	}
}
