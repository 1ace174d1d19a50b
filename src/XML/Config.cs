/*
 * Holds plain settings with defaults: Epsilon is 0.0015, and the accuracy factor is 5. The three
 * min/max pairs are 1 to 100 for cartesian distance, 0 to 20 for rotation angle and 0 to 100 for
 * the external axis. The setters accept any value and never check that a minimum stays below its
 * maximum.
 */
namespace BelneVel.CheckingPosCorrection.XML
{
	public class Config
	{
		public Config()
		{
		}

		private double epsilon=0.0015;
		public double Epsilon 
		{
			get{return epsilon;}
			set{epsilon = value;}
		}
		private long factorAbsolutAccurracy=5;			
		public long FactorAbsolutAccurracy
		{
			get{return factorAbsolutAccurracy;}
			set{factorAbsolutAccurracy = value;}
		}
		private double minCartDist=1;
		public double MinValCartDist
		{
			get{return minCartDist;}
			set{minCartDist=value;}
		}
		private double maxCartDist=100;
		public double MaxValCartDist
		{
			get{return maxCartDist;}
			set{maxCartDist=value;}
		}
		private double minRotAngle = 0.0;
		public double MinValRotAngle
		{
			get{return minRotAngle;}
			set{minRotAngle=value;}
		}
		private double maxRotAngle=20;
		public double MaxValRotAngle
		{
			get{return maxRotAngle;}
			set{maxRotAngle=value;}
		}
		private double minExtAxis=0.0;
		public double MinValExtAxis
		{
			get{return minExtAxis;}
			set{minExtAxis=value;}
		}
		private double maxExtAxis=100.0;
		public double MaxValExtAxis
		{
			get{return maxExtAxis;}
			set{maxExtAxis=value;}
		}

	}
}
