/*
 * Nests scan settings as up to four receivers, each with up to four channels. The arrays are
 * created with null entries, which callers must fill before use.
 */
using System;

namespace Gazelle
{
	public class ScanRequirements
	{
		public byte NumberOfReceivers;
		public RxRequirements[] Rx = new RxRequirements[4]; 
		
		public ScanRequirements()
		{
		}
	}
	
	public class RxRequirements
	{
		public Int16 MaximumVehicleSpeed;
		public byte SpeedUnits;
		public Int16 EffectiveSamplingRate;
	  public ChannelRequirements[] Channel = new ChannelRequirements[4];

    public RxRequirements()
		{
		}
	}
	
	public class ChannelRequirements
	{
		public bool inuse;
		public byte ProcessType;
		public Int16 Rate;
		public Int16 Samples;
		public Int16 LambdaX100;
		
		public ChannelRequirements()
		{
		}
	}	
}
