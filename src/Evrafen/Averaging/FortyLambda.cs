/*
 * Turns batches of RSSI readings taken along a path segment into averaged output points. NewData
 * gives each reading an interpolated position and queues it on InputQ, and ProcessData drains that
 * queue. In uniform mode, each group of SamplesPerOutputPoint samples collects in LambdaQ, and
 * OutputPoint reduces the group to one AveragedSample placed on OutputQ. InitRun must run first,
 * because it sets the wavelength and clears all three queues.
 */
using System;
using System.Collections;
using Evrafen.Mapping;

namespace Evrafen.Averaging
{
	public class FortyLambda
	{
		const double lightspeed = 300000000;

		public const int AT_NONE = 0;
		public const int AT_UNIFORM = 1;
		public const int AT_UNCORRELATED = 2;

		private double mhz;
		private double Lambda;

		private Queue InputQ = new Queue();
		private Queue LambdaQ = new Queue();
		public Queue OutputQ = new Queue();

		public int AverageType;

		private int  SamplesPerOutputPoint;
		private int  CurrentSamples;
	
		private double LambdasPerOutputPoint;
		private double MinimumDistance;
		private double CurrentDistance;

		private AveragedSample AvgSample;
		private double[] SortedData;

		private bool FirstPosition = true;
		private bool FirstPoint = true;
		private bool Ready = true;

		public FortyLambda()
		{	
		}

		public void InitRun(double mhz, int samples_per_output_point)
		{
			AverageType = AT_UNIFORM;
			SamplesPerOutputPoint = samples_per_output_point;
			InitRun(mhz);
		}

		public void InitRun(double mhz, double lambdas_per_output_point)
		{
			AverageType = AT_UNCORRELATED;
			LambdasPerOutputPoint = lambdas_per_output_point;
			InitRun(mhz);
		}

		private void InitRun(double mhz)
		{
			// Converts MHz to a wavelength in meters: 900 MHz gives 3e8 / 9e8 = 0.333 m.
			Lambda = lightspeed / (mhz * 1000000);

			if(AverageType == AT_UNCORRELATED) {
				// For example, 40 lambdas at 0.333 m gives a minimum distance of 13.3 m.
				MinimumDistance = LambdasPerOutputPoint * Lambda;
				CurrentDistance = 0;
			} else {
				if(AverageType == AT_UNIFORM) {
					CurrentSamples = 0;
				}
			}
			FirstPosition = true;
			FirstPoint = true;
			Ready = true;
			InputQ.Clear();
			LambdaQ.Clear();
			OutputQ.Clear();
		}

		public void NewData(Location start, Location stop, double[] rssi, int Pnum, double Dres, double Dspacing)
		{    
		    Distance d = new Distance(start, stop);
		    // p and s express Dres and Dspacing as fractions of the segment length.
		    double 	 p = Dres / d.Meters;
		    double   s = Dspacing / d.Meters;
		    double   dx = stop.latitude - start.latitude;
		    double   dy = stop.longitude - start.longitude;
		    Sample   ts = null;
		    
			for (int index=0; index<Pnum; index++) {
		        ts = new Sample();
				ts.rssi = rssi[index];
		        // The last reading sits at fraction 1-p from start, and each earlier one is s
		        // further back: Pnum=3, p=0.1, s=0.2 gives 0.5, 0.7, 0.9.
		        ts.location.latitude = start.latitude + (1-p + (index-Pnum+1) * s) * dx;
		        ts.location.longitude = start.longitude + (1-p + (index-Pnum+1) * s) * dy;

		        InputQ.Enqueue(ts);
			}
            ProcessData();
		}

		private void ProcessData()
		{
			Sample s  = null;
			bool   op = false;

			while (InputQ.Count > 0) {
				s = (Sample)InputQ.Dequeue();

				switch (AverageType) {
					case AT_UNIFORM :
						op = ProcessUniformSample(s);
						break;
					case AT_UNCORRELATED :
						break;
				}

				if (op) {
					OutputPoint();
				}
			}
		}
		
		private bool ProcessUniformSample(Sample s)
		{
			bool op = false;
			LambdaQ.Enqueue(s);
			CurrentSamples++;

			// The counter resets because OutputPoint empties LambdaQ for the next group.
			if (CurrentSamples >= SamplesPerOutputPoint) {
				CurrentSamples = 0;
				op = true;
			}
			
			return op;
		}

		private bool ProcessUncorrelatedSample(Sample s)
		{
			return false;
		}

		private void OutputPoint()
		{
			if (LambdaQ.Count == 0) {
				return;
			}
			Sample ls = null;
			AvgSample = new AveragedSample();
			SortedData = new double[LambdaQ.Count];

			int Num = LambdaQ.Count;
			AvgSample.Samples = Num;
			for (int index=0; index<Num; index++) {
				ls = (Sample)LambdaQ.Dequeue();
				// The point takes the position of the middle sample: Num=5 uses index 2, and Num=4
				// also uses index 2.
				if (index == Num/2) {
					AvgSample.Latitude = ls.location.latitude;
					AvgSample.Longitude = ls.location.longitude;
				}
				SortedData[index] = ls.rssi;
			}		
			ProcessOutputPoint();
	 		OutputQ.Enqueue(AvgSample);			
		}

		private void ProcessOutputPoint()
		{
			Array.Sort(SortedData);
			Calculate(SortedData, SortedData.Length);

			// With an even count, this picks the upper of the two middle values.
			AvgSample.Median = SortedData[SortedData.Length/2];
			AvgSample.Min = SortedData[0];
			AvgSample.Max = SortedData[SortedData.Length-1];

		}

		private void Calculate(double[] num, int length)
		{
			double linsum = 0;
			double dBsum = 0;
			double dBsumsq = 0;

			for (int index=0; index<length; index++) {
				// Mean averages in linear power before converting back to dB, so -60 and -70 give
				// about -62.6, while DbMean gives -65.
				linsum += Math.Pow(10,num[index]/10);
				dBsum += num[index];
				dBsumsq += num[index]*num[index];
			}
			AvgSample.DbMean = dBsum/length;
			// Population standard deviation, computed as the mean of the squares minus the squared
			// mean.
			AvgSample.StdDev = Math.Sqrt(dBsumsq/length-AvgSample.DbMean*AvgSample.DbMean);
			AvgSample.Mean = 10*Math.Log10(linsum/length);
		}
	}

	public class Sample
	{
		public double  rssi;
		public Location location = new Location();
	}

	public class AveragedSample
	{
		public double Latitude;
		public double Longitude;
		public double Mean;
		public double DbMean;
		public double Median;
		public double Min;
		public double Max;
		public double StdDev;
		public int    Samples;
	}
}
