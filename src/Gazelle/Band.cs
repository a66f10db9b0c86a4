/*
 * Holds one scan band's low and high limits and step in hertz plus eight IF bandwidths, and
 * formats them, e.g. 88000000, 108000000, 200000 gives "88 - 108   Step: 200 kHz".
 */
using System.Windows.Forms;

namespace Gazelle
{
	public class Band
	{
		public ulong LowHz;
		public ulong HighHz;
		public uint StepHz;
		public uint[] IfBwHz = new uint[8];

		public Band()
		{
			LowHz = 0;
			HighHz = 0;
			StepHz = 0;
			for (int i = 0; i < 8; i++) IfBwHz[i] = 0;
		}

		public string GetBandString()
		{
			string tmp = "";
			double scale = 0.0;

			scale = (double)LowHz / 1e6;
			tmp = scale + " - ";
			scale = (double)HighHz / 1e6;
			tmp += scale;
			tmp += "   Step: ";
			scale = (double)StepHz / 1e3;
			tmp += scale;
			tmp += " kHz";

			return tmp;
		}
	}
}
