/*
 * Summarizes a run of dB readings taken between two locations: NewData stores the midpoint and
 * copies the samples, ProcessData sorts them and calls Calculate, then reads median, min and max
 * from the sorted buffer.
 */
using System;
using Evrafen.Mapping;
namespace Evrafen.Averaging
{
	public class Average
	{
		public double MidLat;
		public double MidLon;
		public double DbMean;
		public double Mean;
		public double StdDev;
		public double Min;
		public double Max;
		public double Median;
		private int SampleCount;
		/// <summary>
		/// A length above 4096 makes Array.Copy throw.
		/// </summary>
		public double[] SortedData = new double[4096];
		public Average()
		{
		}
		public bool NewData(Location start, Location stop, double[] data, int length)
		{
			this.MidLat = (stop.latitude + start.latitude) / 2.0;
			this.MidLon = (stop.longitude + start.longitude) / 2.0;
			this.SampleCount = length;
			// Midpoint and SampleCount are already overwritten here, but the earlier statistics
			// are kept.
			if (this.SampleCount <= 0)
			{
				return false;
			}
			Array.Copy(data, this.SortedData, this.SampleCount);
			this.ProcessData();
			return true;
		}
		public void ProcessData()
		{
			Array.Sort<double>(this.SortedData, 0, this.SampleCount);
			this.Calculate(this.SortedData, this.SampleCount);
			// With an even count this takes the upper middle value: 4 samples give index 2.
			this.Median = this.SortedData[this.SampleCount / 2];
			this.Min = this.SortedData[0];
			this.Max = this.SortedData[this.SampleCount - 1];
		}
		public void Calculate(double[] num, int length)
		{
			double linearSum = 0.0;
			double sum = 0.0;
			double sumOfSquares = 0.0;
			for (int index = 0; index < length; index++)
			{
				// Converts dB to linear power, so 0 and 20 dB give a Mean of 10·log10(50.5) ≈ 17.0
				// dB, while DbMean is 10.
				linearSum += Math.Pow(10.0, num[index] / 10.0);
				sum += num[index];
				sumOfSquares += num[index] * num[index];
			}
			this.DbMean = sum / length;
			// Population deviation, computed as E[x²] minus the squared mean.
			this.StdDev = Math.Sqrt(sumOfSquares / length - this.DbMean * this.DbMean);
			this.Mean = 10.0 * Math.Log10(linearSum / length);
		}
	}
}
