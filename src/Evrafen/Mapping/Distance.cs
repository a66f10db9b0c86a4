/*
 * Computes the distance between two latitude/longitude points given in degrees, using a flat-earth
 * approximation, and stores it in both meters and feet. Both Distance constructors compute the
 * values once, so later changes to Start or Stop do not update Meters or Feet.
 */
using System;

namespace Evrafen.Mapping {

	public class Location
    	{
    		public double latitude;
    		public double longitude;
    		
    		public Location()
    		{}
    		
    		public Location(double lat,double lon)
    		{
    			latitude = lat;
    			longitude = lon;
    		}
    	}
    	
   	public class Distance
   	{
   		public double Meters;
   		public double Feet;
   		public Location Start;
   		public Location Stop;

   		public Distance(Location start, Location stop)
   		{
   			Start = start;
   			Stop = stop;
   			Meters = InMeters(Start, Stop);
   			// 39.37 inches per meter, divided by 12, gives feet: 100 m becomes about 328.1 ft.
   			Feet = Meters * 39.37 / 12;
   		}

   		public Distance(double x1, double y1, double x2, double y2)
   		{
   			Start = new Location(x1,y1);
   			Stop = new Location(x2,y2);
   			Meters = InMeters(Start, Stop);
   			Feet = Meters * 39.37 / 12;
   		}
   		
		public double InFeet(Location start, Location stop)
		{
			double d2;
      		d2 = InMeters(start, stop) * 39.37 / 12;
      		return d2;

		}    

		public double InMeters(Location start, Location stop)
		{
			double lat1  = 0;
			double lat2  = 0;
			double long1 = 0;
			double long2 = 0;
			double distance = 0;
			
			lat1  = start.latitude  * Math.PI / 180.0;
			long1 = start.longitude * Math.PI / 180.0;
			lat2  = stop.latitude  * Math.PI / 180.0;
			long2 = stop.longitude * Math.PI / 180.0;
			
			double dLat = lat2 - lat1;
			double dLong = long2 - long1;
			double latAvg = (lat2 + lat1) / 2;
			// The east-west span shrinks by the cosine of the mean latitude. 6371009 is the
			// Earth's mean radius in meters, so one degree of latitude gives about 111,195 m.
			double DirectionLongDist = 6371009 * Math.Cos(latAvg) * dLong;
			double DirectionLatDist = 6371009 * dLat;

			distance = Math.Sqrt(DirectionLongDist * DirectionLongDist + DirectionLatDist * DirectionLatDist);
			
			return distance;
		}
   	}
}
