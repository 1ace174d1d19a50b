/*
 * Message ids used by MessageHelper, which sends each value as the message number.
 */
namespace BelneVel.CheckingPosCorrection
{
	using BelneVel;
	using BelneVel.KRCModel;
	using BelneVel.KRCModel.Messages;
	using BelneVel.KRCModel.Units;
	using BelneVel.KRCModel.LogBook;


	public enum Messages 
	{
		// Warning
		OutOfLimit = 100,

		// Error
		NoFileAvailable = 101, 

		/// Infos
		LimitationEnabled = 200,
		LimitationDisabled = 201,
	}
}
