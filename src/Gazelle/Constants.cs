/*
 * Defines speed-unit codes with their display labels, and Range, an integer interval that keeps
 * its width current.
 */
using System;

namespace Gazelle
{
	class Constants
    {
    }
	
	public static class SpeedUnit
	{	
		//Speed units for Efficiency and Vehicle speed
		public const byte MPH = 0x00;
		public const byte KPH = 0x01;			
		
		public static string ToString(byte units)
		{
			string s = "";
			// Any code other than MPH or KPH returns an empty string.
			switch (units)
			{
				case MPH: 
					s = "MPH";
					break;

				case KPH: 	
					s = "km/h";
					break;
			}
			return s;
		}
	}
	
	public class Range
	{
		private Int32 _max;
		private Int32 _min;
		private Int32 _delta;
		
		public Int32 max
		{
			get { return _max; }
			set 
				{ 
					_max = (Int32) value;
					// Each setter recomputes delta from the current values, so once both are set
					// delta is max - min. For example, max 100 and min 20 give 80.
					_delta = max - min;
				}
		}

		public Int32 min
		{
			get { return _min; }
			set
				{
					_min = (Int32) value; 
					_delta = max - min;
				}
		}

		public Int32 delta
		{
			get	{ return _delta; }
			set	{}
		}
		
		public Range()
		{

		}
		
		public Range(Int32 max, Int32 min) 
		{
			this.max = max;
			this.min = min;
		}
	}

}
